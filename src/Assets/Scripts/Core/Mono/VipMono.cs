/*
 * Queues textures with display names and shows them one at a time through a particle system, one
 * every mTime seconds. Add appends to two parallel lists and turns playback on. Update, run each
 * frame through the base class, adds up elapsed time. Once that passes mTime it removes the front
 * texture and name together, puts the texture on the particle renderer's main texture, shows a
 * hint with the name and plays the particle system and its children. Init must run before the
 * first dequeue, because Update uses mPs.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipMono : IMonoBase
{
	private ParticleSystem mPs;
    /// <summary>
    /// Kept parallel to mTargetTextureList, so entries at the same index come from the same Add
    /// call and are always removed together.
    /// </summary>
    private List<string> mNameList = null;	
	private List<AsynTexture> mTargetTextureList = null;
	// 获得物品

	private bool mPlay;
	private float mTimeIndex;
	/// <summary>
	/// Seconds between entries: with four queued entries at 0.5, the first shows after about 0.5 s
	/// and the last after about 2 s.
	/// </summary>
	private float mTime = 0.5f;

	public void Init(ParticleSystem ps)
	{
		mPs = ps;
		mTimeIndex = 0;
	}

	public void Add(AsynTexture t, string name)
	{
		if (this.mTargetTextureList == null)
		{
			this.mTargetTextureList = new List<AsynTexture>();
		}

        if (this.mNameList == null)
        {
            this.mNameList = new List<string>();
        }
		
		this.mPlay = true;
		this.mTargetTextureList.Add(t);
        this.mNameList.Add(name);
	}

	
	public override void Update()
	{
		base.Update();

		if (!this.mPlay)
		{
			return;
		}

		
		this.mTimeIndex += Time.deltaTime;

		if (this.mTimeIndex > this.mTime)
		{
			// Reset to zero rather than reduced by mTime, so leftover time from a long frame is
			// dropped and at most one entry is shown per frame.
			this.mTimeIndex = 0;
			
			if (this.mTargetTextureList.Count > 0)
			{
				AsynTexture t = this.mTargetTextureList[0];
                string name = this.mNameList[0];
                this.mNameList.RemoveAt(0);
				this.mTargetTextureList.RemoveAt(0);
				this.mPs.gameObject.SetActive(true);    // 打开粒子物体
                this.mPs.GetComponent<Renderer>().material.SetTexture("_MainTex", t.GetTexture());


                MsgHintController.getInstance().Hint(string.Format(TextItemManager.getInstance().GetText("lottery_hint_get_hint"), name));
				
				this.mPs.Play();

                // Only direct children are visited, and only those that carry a ParticleSystem are
                // played.
                for (int i = 0; i < this.mPs.transform.childCount; i++)
                {
                    ParticleSystem childPs = this.mPs.transform.GetChild(i).GetComponent<ParticleSystem>();
                    if (null != childPs)
                    {
                        childPs.Play();
                    }
                }
			}
		}
	}
}
