/*
 * Queues texture and name pairs, then shows them one at a time, oldest first, with one every half
 * second once Add has been called. Showing an entry sets the particle system's main texture, posts
 * a hint built from the name, and plays the particle system and its child systems. Init must
 * supply the particle system before an entry is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignMono : IMonoBase
{
    ParticleSystem mPs;

    List<string> mNameList;
    List<AsynTexture> mTargetTextureList;

    bool mPlay;
    float mTimeIndex;
    /// <summary>
    /// The timer resets to zero each time it passes this, so at 0.2 seconds per frame an entry
    /// shows every third frame (0.6 &gt; 0.5).
    /// </summary>
    float mTime = 0.5f;

    public void Init(ParticleSystem ps)
    {
        mPs = ps;
        mTimeIndex = 0;
    }

    /// <summary>
    /// The lists are created here on first use, and mPlay keeps Update away from them until then.
    /// </summary>
    public void Add(AsynTexture t, string name)
    {
        if (mTargetTextureList == null)
        {
            mTargetTextureList = new List<AsynTexture>();
        }

        if (mNameList == null)
        {
            mNameList = new List<string>();
        }

        mPlay = true;

        mTargetTextureList.Add(t);
        mNameList.Add(name);
    }

    public override void Update()
    {
        base.Update();
        if (!mPlay)
        {
            return;
        }

        mTimeIndex += UnityEngine.Time.deltaTime;

        if (mTimeIndex > mTime)
        {
            mTimeIndex = 0;
            if (mTargetTextureList.Count > 0)
            {
                AsynTexture t = mTargetTextureList[0];
                // Index 0 of both lists is one entry, so both are removed together to stay
                // aligned.
                string name = mNameList[0];

                mNameList.RemoveAt(0);
                mTargetTextureList.RemoveAt(0);

                mPs.gameObject.SetActive(true);
                mPs.GetComponent<Renderer>().material.SetTexture("_MainTex", t.GetTexture());

                string s = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
                string msg = string.Format(s, name);

                MsgHintController.getInstance().Hint(msg);

                mPs.Play();

                // Only direct children are started; deeper descendants are not visited.
                for (int i = 0; i < mPs.transform.childCount; i++)
                {
                    ParticleSystem pss = mPs.transform.GetChild(i).GetComponent<ParticleSystem>();
                    if (pss != null)
                    {
                        pss.Play();
                    }
                }
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        mTargetTextureList = null;
        mPs = null;   
    }
}
