using UnityEngine;

/// <summary>
/// 阴影相机: the camera of the fighters' shadows, an object of the fight scene that follows the hero as the
/// main camera does.
/// </summary>
public class ShadowCameraController : CameraController
{
	private static ShadowCameraController _self = null;

	public static new ShadowCameraController Instance
	{
		get
		{
			if (_self == null) {
				_self = new GameObject("ShadowCamera").AddComponent<ShadowCameraController>();
			}
			return _self;
		}
	}
}
