/*
 * Shows a partner card popup. The controller's data is an occupation id whose config row gives the
 * name, picture, stars and description, and whose skillId gives the skill's name, description and
 * icon. Only the close button is wired, and Destroy clears it and drops the cached transforms.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 伙伴
/// </summary>
public class UIPartnerDetail : UIBase
{
	private Transform mCardTran;
	private Transform mSkillPanel;
	public GameObject mCloseBtn;
	public UIPartnerDetail ()
	{
	}

	public override void OnInit ()
	{
		base.OnInit ();
		Init ();
	}

	private void Init ()
	{
		mCardTran = transform.FindChild ("content/CC/content/carditem");
		mSkillPanel = transform.FindChild ("content/CC/content/panel");
		mCloseBtn = transform.FindChild ("content/CC/content/btn/close").gameObject;

		// The data is cast straight to int, so the controller must hold a boxed occupation id
		// here.
		int occId = (int)PartnerDetailController.getInstance ().GetData ();
		OccData occData = ConfigManager.Instance.OccConfigClass.GetOccData (occId);

		// 名字
		mCardTran.FindChild ("name").GetComponent<UILabel> ().text = occData.name;
		// 图片
		mCardTran.FindChild ("pic").GetComponent<AsynTexture> ().SetData (occData.modelicon, Vector3.one);
		// 星数
		Transform starTran = mCardTran.FindChild ("stars");
		int quality = occData.quality;
		// Star i is shown while quality is at least i: quality 2 shows stars 1 and 2 and hides the
		// rest.
		for (int i = 1; i <= (int)MAXQUALITY.ITEM_QUALITY_MAX; i++) {
			if (quality >= i) {
				starTran.FindChild (i.ToString ()).gameObject.SetActive (true);
			} else {
				starTran.FindChild (i.ToString ()).gameObject.SetActive (false);
			}
		}
		// 技能
		SkillData skillData = ConfigManager.Instance.SkillConfigClass.GetSkillData (occData.skillId);
		mSkillPanel.FindChild ("skill/name").GetComponent<UILabel> ().text = skillData.name;
		mSkillPanel.FindChild ("skill/desc").GetComponent<UILabel> ().text = skillData.desc;
		mSkillPanel.FindChild ("skill/pic").GetComponent<AsynTexture> ().SetData (skillData.icon, Vector3.one);

		// 描述
		mSkillPanel.FindChild ("info").GetComponent<UILabel> ().text = occData.desc;
		RisEventListener ();
	}


	private void RisEventListener ()
	{
		UIEventListener.Get (mCloseBtn).onClick = CloseBtn;

	}

	private void RemoveListener ()
	{
		UIEventListener.Get (mCloseBtn).onClick = null;

	}
	private void CloseBtn (GameObject gO)
	{
		UIManager.CloseUI ("force/ui/detailui/parnterdetailui");
	}

	public override void Destroy ()
	{
		// The handler is removed before the fields are set to null, while mCloseBtn still points
		// at the button.
		RemoveListener ();
		mCardTran = null;
		mSkillPanel = null;
		mCloseBtn = null;
		base.Destroy ();
	}
}
