/*
 * Shows an enemy's details during a fight and pauses the fight until the player continues. On init
 * it takes the NPC id from EnemyInfoController, fills the name, description, type, trait and skill
 * labels from NPC config, and points the picture at a render texture for the enemy model. The
 * continue button resumes the fight and closes this UI. The controller must hold the NPC id before
 * this UI opens.
 */
using UnityEngine;

public class UIEnemyInfo : UIBase
{
    private UITexture mTexture;
    private UILabel mNameLabel;
    private UILabel mInfoLabel;
    private UILabel mSkillLabel;
    private UILabel mTypeLabel;
    private UILabel mTraitLabel;

    private GameObject mMask;

    private GameObject mBtnDetail;
    private GameObject mBtnContinue;

    private int mNpcid;

    private bool isDetail = false;

    public override void OnInit()
    {
        base.OnInit();

        InitUI();
    }

    private void InitUI()
    {
        mTexture = transform.FindChild("content/CC/content/pic").GetComponent<UITexture>();

        mNameLabel = transform.FindChild("content/CC/content/name").GetComponent<UILabel>();
        mInfoLabel = transform.FindChild("content/CC/content/info").GetComponent<UILabel>();

        mBtnDetail = transform.FindChild("content/CC/content/btn").gameObject;
        mBtnContinue = transform.FindChild("content/CC/content/prop/btn2").gameObject;


        mSkillLabel = transform.FindChild("content/CC/content/prop/skill").GetComponent<UILabel>();
        mTypeLabel = transform.FindChild("content/CC/content/prop/type").GetComponent<UILabel>();
        mTraitLabel = transform.FindChild("content/CC/content/prop/trait").GetComponent<UILabel>();


        // Raising the panel's sorting order by 100 draws it over panels with a lower order, such
        // as the fight UI it pops up over.
        this.transform.GetComponent<UIPanel>().sortingOrder += 100;

        mMask = transform.FindChild("mask").gameObject;

        // The id is read once here, so a later change in the controller does not update an open
        // panel.
        mNpcid = EnemyInfoController.getInstance().GetNpcId();

        NpcData nd = ConfigManager.Instance.NpcConfigClass.GetNpcData(mNpcid);

        mNameLabel.text = nd.name;
        mInfoLabel.text = nd.desc;
        mTypeLabel.text = nd.type;
        mTraitLabel.text = nd.trait;
        mSkillLabel.text = nd.skillname;

        // The render texture is assigned before InitModel receives the picture object, so the
        // picture already shows that texture when the controller sets up the model.
        mTexture.mainTexture = Resources.Load("force/render/EnemyRender",typeof(RenderTexture)) as RenderTexture;

        EnemyInfoController.getInstance().InitModel(mTexture.gameObject);

        transform.FindChild("content/CC/content").GetComponent<UiTweenGroup>().enabled = true;

        // The fight stays paused until OnClickContinue calls GameResume.
        FightManager.GetInstance().GamePause();

        RigEventListener();
    }

    void HidePanel()
    {
        // Closes only when not in detail mode and the panel still has a UIRoot.
        if (isDetail == false && UIRoot != null)
        {
            UIManager.CloseUI("force/ui/newenemyinfo/enemyinfo");
        }
    }

    private void RigEventListener()
    {
        UIEventListener.Get(mBtnContinue).onClick = OnClickContinue;
    }

    private void RemoveEventListener()
    {
        UIEventListener.Get(mBtnContinue).onClick = null;
    }

    private void OnClickDetail(GameObject go)
    {
    }

    private void OnClickContinue(GameObject go)
    {
        // Resumes the fight before closing, so the pause this panel started in InitUI is undone.
        FightManager.GetInstance().GameResume();

        UIManager.CloseUI("force/ui/newenemyinfo/enemyinfo");
    }

    public override void Destroy()
    {
        // The click handler is removed before mBtnContinue is cleared below, because
        // RemoveEventListener needs that reference.
        RemoveEventListener();

        mTexture = null;

        mNameLabel = null;
        mInfoLabel = null;

        mBtnDetail = null;
        mBtnContinue = null;


        mSkillLabel = null;
        mTypeLabel = null;
        mTraitLabel = null;

        base.Destroy();
    }
}
