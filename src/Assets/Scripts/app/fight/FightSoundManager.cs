using UnityEngine;

/// <summary>
/// 战斗音效: the fight's sounds on an object of the scene: one-off sounds (hits, casts, win, lose) and the
/// looped footsteps clip.
/// </summary>
public class FightSoundManager
{
	private static FightSoundManager _self = null;

	public static FightSoundManager Instance
	{
		get
		{
			if (_self == null) {
				_self = new FightSoundManager();
			}
			return _self;
		}
	}

	private GameObject mRoot;
	private AudioSource mSource;
	private AudioSource mStaticSource;

	private void CheckRoot()
	{
		if (mRoot == null) {
			mRoot = new GameObject("FightSound");
			mSource = mRoot.AddComponent<AudioSource>();
			mStaticSource = mRoot.AddComponent<AudioSource>();
			mStaticSource.loop = true;
		}
	}

	/// <summary>The looped clip of the footsteps.</summary>
	public void SetStaticSoundPath(string path)
	{
		CheckRoot();
		mStaticSource.clip = IResManager.Instance.GetRes(path , ComTool.GetABNameByPath(path)) as AudioClip;
	}

	/// <summary>Plays the clip when the sound is on.</summary>
	public void PlaySound(string path)
	{
		CheckRoot();
		mSource.clip = IResManager.Instance.GetRes(path , ComTool.GetABNameByPath(path)) as AudioClip;
		if (IHelp.GetSound() == 1) {
			mSource.Play();
		}
	}

	public void Destroy()
	{
		GameObjectTool.Destroy(mRoot);
		mRoot = null;
	}
}
