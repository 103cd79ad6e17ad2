using UnityEngine;

/// <summary>The scene's background music, on an AudioSource that lives across scenes.</summary>
public class SceneBGSoundManager
{
    private static SceneBGSoundManager _self = null;
    private AudioSource mSource;
    private float mVolume = 1f;

    public static SceneBGSoundManager Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new SceneBGSoundManager();
            }
            return _self;
        }
    }

    private AudioSource Source
    {
        get
        {
            if (mSource == null)
            {
                GameObject go = new GameObject("SceneBGSound");
                Object.DontDestroyOnLoad(go);
                mSource = go.AddComponent<AudioSource>();
                mSource.loop = true;
            }
            return mSource;
        }
    }

    public void SetVolume(float volume)
    {
        mVolume = volume;
        Source.volume = volume;
    }

    /// <summary>Plays the clip in a loop when the sound is on.</summary>
    public void Play(Object clip)
    {
        Source.clip = clip as AudioClip;
        Source.volume = mVolume;
        if (IHelp.GetSound() == 1)
        {
            Source.Play();
        }
    }

    public void Pause()
    {
        Source.Pause();
    }

    /// <summary>Drops the music's object; the next Play makes a new one.</summary>
    public void Destroy()
    {
        if (mSource != null)
        {
            Object.Destroy(mSource.gameObject);
            mSource = null;
        }
    }
}
