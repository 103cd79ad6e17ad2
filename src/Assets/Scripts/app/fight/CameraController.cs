using UnityEngine;

/// <summary>
/// 战斗相机: the scene's main camera follows its target at the offset it had from the first target,
/// shakes for the skills and changes its field of view for the win pose.
/// </summary>
public class CameraController : MonoBehaviour
{
	private static CameraController _self = null;

	public static CameraController Instance
	{
		get
		{
			if (_self == null) {
				_self = IHelp.GetMainCamera().gameObject.AddComponent<CameraController>();
			}
			return _self;
		}
	}

	protected Transform mTarget;
	protected Vector3 mOffset;
	private bool mHasOffset;
	private float mShakeTime;
	private float mShakeSize;

	public void SetTarget(Transform target)
	{
		mTarget = target;
		if (!mHasOffset) {
			mHasOffset = true;
			mOffset = transform.position - target.position;
		}
	}

	/// <summary>The field of view changes by fov degrees.</summary>
	public void SetFov(float fov)
	{
		GetComponent<Camera>().fieldOfView += fov;
	}

	/// <summary>For time seconds the camera jitters by up to size around its place.</summary>
	public void Shake(string type , float time , float size)
	{
		mShakeTime = time;
		mShakeSize = size;
	}

	void LateUpdate()
	{
		if (mTarget == null) {
			return;
		}
		Vector3 shake = Vector3.zero;
		if (mShakeTime > 0) {
			mShakeTime -= Time.deltaTime;
			shake = new Vector3(Random.Range(-mShakeSize , mShakeSize) , Random.Range(-mShakeSize , mShakeSize) , 0);
		}
		transform.position = mTarget.position + mOffset + shake;
	}
}
