/*
 * Shows a skill banner for a fixed time, then closes itself and releases the skill. InitUI reads
 * the name, mode and model image from FightSkillController. OnUpdate does nothing until the UI is
 * initialised; after that it scrolls the background one unit left per call and counts time.
 */
using UnityEngine;
using LitJson;

public class UIFightSkill : UIBase
{
	private Transform mBG;
	private Transform mModel;
	private Transform mName;
	private GameObject mAnim;
	private UILabel mLabelOcc;

	private float mPassTime;
	private float mTime = 1.5f;

	public override void OnInit()
	{
		base.OnInit ();
		InitUI ();
	}

	void InitUI()
	{
		mBG = transform.FindChild ("content/CC/content/SkillBG");
		mModel = transform.FindChild ("content/CC/content/Texture");
		mName = transform.FindChild ("content/CC/content/yanleibaofa/wenzi/wenzi/Label");
		mAnim = transform.FindChild ("content/CC/content/yanleibaofa").gameObject;
		mLabelOcc = transform.FindChild ("content/CC/content/Label1").GetComponent<UILabel>();

		string name = FightSkillController.getInstance().GetSkillName();
		bool isOccLine = FightSkillController.getInstance().GetIsOcc();
		// Line-type skills show only the plain label and close after 0.6 s. Other skills play the
		// animated name for 1.5 s.
		if(isOccLine)
		{
			mTime = 0.6f;
			mAnim.SetActive(false);
			mLabelOcc.gameObject.SetActive(true);
			mLabelOcc.text = name;
		}
		else
		{
			mTime = 1.5f;
			mAnim.SetActive(true);
			mLabelOcc.gameObject.SetActive(false);
			mName.GetComponent<UILabel>().text = name;
		}

		string path = FightSkillController.getInstance().GetModelPath();
		mModel.GetComponent<AsynTexture>().SetData(path,Vector3.one);
	}

	public void OnUpdate()
	{
		if(!Inited) return;

		mBG.localPosition += new Vector3(-1,0,0);

		// Time grows by the fixed step on each call, not by the real frame time. The duration is
		// therefore counted in calls: 1.5 s with a 0.02 s step is 75 calls.
		mPassTime += Time.fixedDeltaTime;
		if(mPassTime >= mTime)
		{
            UIManager.CloseUI("force/ui/fightherosui/fightskillui");

			FightSkillController.getInstance().ReleaseSkill();
		}
	}

	public override void Destroy ()
	{
		base.Destroy ();
		mBG = null;
		mModel = null;
		mName = null;
	}
}
