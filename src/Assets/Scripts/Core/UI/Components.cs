using UnityEngine;

/// <summary>An icon node: loads the texture at a path into the node's UITexture and scales the node.</summary>
public class AsynTexture : MonoBehaviour
{
    public string path = "";
    private Texture mTexture;

    public void SetData(string texPath, Vector3 scale)
    {
        path = texPath;
        mTexture = Resources.Load(texPath, typeof(Texture)) as Texture;
        UITexture tex = GetComponent<UITexture>();
        if (tex != null)
        {
            tex.mainTexture = mTexture;
        }
        transform.localScale = scale;
    }

    public void ClearData()
    {
        path = "";
        mTexture = null;
        UITexture tex = GetComponent<UITexture>();
        if (tex != null)
        {
            tex.mainTexture = null;
        }
    }

    public Texture GetTexture()
    {
        return mTexture;
    }
}

/// <summary>A hero of the main city's carousel: PlayPose plays its pose, which lasts a few seconds.</summary>
public class TeamRolePose : MonoBehaviour
{
    public float poseTime = 2f;
    private float mLeft;

    public bool GetPlayPosing()
    {
        return mLeft > 0f;
    }

    public void PlayPose()
    {
        mLeft = poseTime;
    }

    void Update()
    {
        if (mLeft > 0f)
        {
            mLeft -= Time.deltaTime;
        }
    }
}

/// <summary>Plays the tweens of its node's children once it is enabled.</summary>
public class UiTweenGroup : MonoBehaviour
{
    void Update()
    {
        foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
        {
            tween.enabled = true;
        }
        enabled = false;
    }
}
