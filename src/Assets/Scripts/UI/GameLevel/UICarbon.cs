/*
 * Runs a chapter-selection screen for two kinds of stage chapters, type 0 (normal, the "normal"
 * panel) and type 1 (the "super" panel). UICarbon loads a chapter prefab from a registered path
 * the first time that chapter is needed and keeps it in a per-type cache. It switches between the
 * two panels, and it pages between chapters with a crossfade that only advances while its owner
 * calls OnUpdate every frame. CarbonChapter builds a chapter's section icons, stars and
 * star-reward states from the main role's progress and config the first time the chapter is
 * opened. UICarbon then copies those reward states into four shared RewardBox slots and fills the
 * star bar. Every click handler that changes the view is ignored while the crossfade flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SystemFramework;

/// <summary>
/// Each field pair below belongs to one chapter type. currentPage (0 or 1) picks which pair drives
/// the shared arrows, star bar and reward boxes.
/// </summary>
public class UICarbon : UITop
{
    private Transform mNormalChapters;
    private Transform mSuperChapters;
    private GameObject mReturn;
    private GameObject mLeft;
    private GameObject mRight;
    private GameObject mNormalBtn;
    private GameObject mSuperBtn;
    private GameObject mNextBtn;
    private GameObject mShop;
    private GameObject mVip;
    private GameObject mSuit;
    private GameObject mSkill;
    private GameObject mBaoshi;
    private GameObject mNormalBtnEffect;
    private GameObject mSuperBtnEffect;
    private Transform mRewardTrans;
    private UISprite mStarBar;
    private UILabel mStarNum;
    /// <summary>
    /// Full width of the star bar. SetRewardDisplay sets the width to this times the earned share,
    /// so 9 of 18 stars gives (int)(502 * 0.5) = 251.
    /// </summary>
    public float StarBarLength = 502;
    /// <summary>
    /// Caches keyed by chapter index. They are filled only through GetChapter and CreatChapter, so
    /// each chapter prefab of a type is created at most once.
    /// </summary>
    public Dictionary<int, CarbonChapter> NormalChapters;
    public Dictionary<int, CarbonChapter> SuperChapters;
    /// <summary>
    /// The chapter whose crossfade last finished for each type. ChangePanel uses it to refill the
    /// rewards and star bar for the panel it shows.
    /// </summary>
    private CarbonChapter mPreNormalChapter;
    private CarbonChapter mPreSuperChapter;
    /// <summary>
    /// Replaced in InitUI by each config's maximum chapter count, so these starting values hold
    /// only before OnInit.
    /// </summary>
    private int NormalChapterMax = 3;
    private int SuperChapterMax = 3;
    /// <summary>
    /// currentXChapter is the chapter on screen for that type. currentXChapterMax is the chapter
    /// the player has reached, read once in InitUI, and paging right stops there.
    /// </summary>
    private int currentNormalChapter;
    private int currentSuperChapter;
    private int currentNormalChapterMax;
    private int currentSuperChapterMax;
    /// <summary>
    /// Starts at -1 so that the first ChangePanel call in InitUI never takes the same-page early
    /// return.
    /// </summary>
    private int currentPage = -1;
    /// <summary>
    /// Delegates run in order on every OnUpdate until RemoveTask takes them out. AddTask skips a
    /// delegate that is already listed.
    /// </summary>
    List<VoidDelegate> mTaskList = new List<VoidDelegate>();
    private Dictionary<int, string> mNLevelPaths;//正常关卡的资源列表
    private Dictionary<int, string> mSLevelPaths;//精英关卡的资源列表
    private List<RewardBox> mRewards;
      
    // Use this for initialization
    public override void OnInit()
    {
        // The path dictionaries are created before InitUI because InitUI calls StartPreLoad, which
        // adds to them.
        base.OnInit();
        mNLevelPaths = new Dictionary<int, string>();
        mSLevelPaths = new Dictionary<int, string>();
        InitUI();
    }
    //登记所有与关卡相关的资源路径
    private void StartPreLoad()
    {
        // Registers chapters 1 to 7 of each type. Dictionary.Add throws on a duplicate key, so
        // this may run only once per instance.
        mNLevelPaths.Add(1, "force/ui/gamelevelui/chapter/chapter1");
        mNLevelPaths.Add(2, "force/ui/gamelevelui/chapter/chapter2");
        mNLevelPaths.Add(3, "force/ui/gamelevelui/chapter/chapter3");
        mNLevelPaths.Add(4, "force/ui/gamelevelui/chapter/chapter4");
        mNLevelPaths.Add(5, "force/ui/gamelevelui/chapter/chapter5");
        mNLevelPaths.Add(6, "force/ui/gamelevelui/chapter/chapter6");
        mNLevelPaths.Add(7, "force/ui/gamelevelui/chapter/chapter7");
        mSLevelPaths.Add(1, "force/ui/gamelevelui/schapter/chapter1");
        mSLevelPaths.Add(2, "force/ui/gamelevelui/schapter/chapter2");
        mSLevelPaths.Add(3, "force/ui/gamelevelui/schapter/chapter3");
        mSLevelPaths.Add(4, "force/ui/gamelevelui/schapter/chapter4");
        mSLevelPaths.Add(5, "force/ui/gamelevelui/schapter/chapter5");
        mSLevelPaths.Add(6, "force/ui/gamelevelui/schapter/chapter6");
        mSLevelPaths.Add(7, "force/ui/gamelevelui/schapter/chapter7");
    }
    private void InitUI()
    {
        // Must come before the GetChapter calls below, since CreatChapter reads these paths.
        StartPreLoad();
        // These paths must match the prefab hierarchy. A missing child makes FindChild return
        // null, and the .gameObject access then throws.
        mLeft= transform.FindChild("content/LC/left").gameObject;
        mRight = transform.FindChild("content/RC/right").gameObject;
        mNormalChapters = transform.FindChild("content/CC/normal");
        mSuperChapters = transform.FindChild("content/CC/super");
        mNormalBtn = transform.FindChild("content/CB/bottom/btns/btn01").gameObject;
        mSuperBtn = transform.FindChild("content/CB/bottom/btns/btn02").gameObject;
        mShop = transform.FindChild("content/CB/bottom/btns/btnshop").gameObject;
        mVip = transform.FindChild("content/CB/bottom/btns/btnvip").gameObject;
        mSuit = transform.FindChild("content/CB/bottom/btns/btnsuit").gameObject;
        mSkill = transform.FindChild("content/CB/bottom/btns/btnskill").gameObject;
        mBaoshi= transform.FindChild("content/CB/bottom/btns/btnbaoshi").gameObject;

        mNextBtn= transform.FindChild("content/CB/bottom/btns/btn03").gameObject;
        mNormalBtnEffect = mNormalBtn.transform.FindChild("light").gameObject;
        mSuperBtnEffect = mSuperBtn.transform.FindChild("light").gameObject;
        mRewardTrans = transform.FindChild("content/CB/bottom/points/reward");
        mStarBar = transform.FindChild("content/CB/bottom/points/power/bar").GetComponent<UISprite>();
        mStarNum = transform.FindChild("content/CB/bottom/points/star/num").GetComponent<UILabel>();

        NormalChapterMax = ConfigManager.Instance.MissionConfigClass.GetMaxChapter();
        SuperChapterMax = ConfigManager.Instance.SMissionConfigClass.GetMaxChapter();
        NormalChapters = new Dictionary<int, CarbonChapter>();
        SuperChapters = new Dictionary<int, CarbonChapter>();

        mRewards = new List<RewardBox>();
        // Progress comes back as [chapter, section] for the given type. The reached chapter is
        // both the first one shown and the upper limit for paging.
        List<int> chapterinfo = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
        currentNormalChapter = chapterinfo[0];
        currentNormalChapterMax = chapterinfo[0];
        int currentsection = chapterinfo[1];
        int fightype = FightManager.GetInstance().GetCarbonType();
        // Builds the four slots reward1 to reward4 with no data, so each starts hidden. A chapter
        // with more than four star rewards shows only its first four.
        for (int i = 1; i <= 4; i++)
        {
            Transform childtr = mRewardTrans.FindChild("reward" + i);
            RewardBox reward = RewardBox.CreatReward(null, childtr.gameObject);
            mRewards.Add(reward);
        }
        Debug.LogError("currentNormalChapter"+ currentNormalChapter);
        // The reached chapter of each type is opened now so that its section data and mRewardList
        // exist before ChangePanel calls SetRewardDisplay. Other chapters are created later,
        // closed.
        CarbonChapter firstChapter = GetChapter(0, currentNormalChapter);
        firstChapter.Open();
        mPreNormalChapter = firstChapter;

        chapterinfo = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(1);
        currentSuperChapter = chapterinfo[0];
        currentSuperChapterMax = chapterinfo[0];
        currentsection = chapterinfo[1];
 
        CarbonChapter firstChapter2 = GetChapter(1, currentSuperChapter);
        firstChapter2.Open();
        Debug.LogError(firstChapter2.transform.gameObject.activeSelf);
        mPreSuperChapter = firstChapter2;

        // The carbon type from FightManager picks the first panel. A value other than 0 or 1 sets
        // currentPage without showing either panel.
        ChangePanel(fightype);

        // Wired only after every button field above is assigned. Assigning onClick replaces any
        // earlier handler, so handlers do not stack.
        RisEventListener();
        ShowChargeBtn();
    }

	/// <summary>
	/// Each of the four shop buttons is hidden when GameConfig.GetChargeBtn(0, n) is false, with n
	/// from 0 to 3 for vip, suit, skill and baoshi. Nothing here shows them again.
	/// </summary>
	private void ShowChargeBtn()
	{
		if (! GameConfig.GetChargeBtn(0, 0))
		{
			mVip.gameObject.SetActive(false);
		}
		if (! GameConfig.GetChargeBtn(0, 1))
		{
			mSuit.gameObject.SetActive(false);
		}
		if (! GameConfig.GetChargeBtn(0, 2))
		{
			mSkill.gameObject.SetActive(false);
		}
		if (! GameConfig.GetChargeBtn(0, 3))
		{
			mBaoshi.gameObject.SetActive(false);
		}
	}
    /// <summary>
    /// Returns the cached chapter or creates it closed. A type other than 0 or 1 returns null, and
    /// every caller in this class uses the result without a null check.
    /// </summary>
    public CarbonChapter GetChapter(int type,int chapterindex)
    {
        if (type == 0)
        {
            if(NormalChapters.ContainsKey(chapterindex))
            { 
             return NormalChapters[chapterindex];
            }
            return  CreatChapter(mNormalChapters,type,chapterindex, NormalChapters);
        }
        else if(type==1)
        {
            if (SuperChapters.ContainsKey(chapterindex))
            { 
                return SuperChapters[chapterindex];
            }
            return CreatChapter(mSuperChapters, type, chapterindex, SuperChapters);
        }
        return null;
    }
    /// <summary>
    /// Instantiates the chapter prefab under the panel, resets its local transform so it sits at
    /// the panel origin, and names it after the index. It then wraps the prefab with that chapter's
    /// UserMission, closes it and caches it. For example, type 1 chapter 3 ends up in
    /// SuperChapters[3].
    /// </summary>
    private CarbonChapter CreatChapter(Transform parent, int type, int chapterindex,Dictionary<int, CarbonChapter> list)
    {
        string srcPath = string.Empty;
        if (type == 0)
        {
            // The dictionary indexer throws KeyNotFoundException for a chapter with no registered
            // path, which is anything outside 1 to 7.
            srcPath = mNLevelPaths[chapterindex];
        }
        else if (type == 1)
        {
            srcPath = mSLevelPaths[chapterindex];
        }
        UnityEngine.Object Model = IResManager.Instance.GetRes(srcPath, srcPath);
        GameObject model = GameObjectTool.Instantiate(Model);
        model.transform.parent = parent; 
        model.transform.localScale = Vector3.one;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.name = chapterindex + string.Empty;
        UserMission mission = ServiceManager.ServiceScene.GetMainRole().GetUserMission(type,chapterindex);
        CarbonChapter chapter = CarbonChapter.CreatChapter(mission, model);
        // The chapter stays inactive and its data unbuilt until a caller runs Open.
        chapter.Close();
        list.Add(chapterindex,chapter);
        return chapter;
    }  

    /// <summary>
    /// Returns at once if the page is already shown. Otherwise it toggles the panels and the button
    /// highlight, and refreshes the rewards for that type's last finished chapter. The page is
    /// recorded before CheckLeftRightBtn because that method reads currentPage.
    /// </summary>
    public void ChangePanel(int index)
    {
        if (currentPage == index)
        {
            return;
        }
        if (index == 0)
        {
            mNormalChapters.gameObject.SetActive(true);
            mSuperChapters.gameObject.SetActive(false);
            mSuperBtnEffect.SetActive(false);
            mNormalBtnEffect.SetActive(true);
            SetRewardDisplay(mPreNormalChapter);
        }
        else if (index == 1)
        {
            mNormalChapters.gameObject.SetActive(false);
            mSuperChapters.gameObject.SetActive(true);
            mNormalBtnEffect.gameObject.SetActive(false);
            mSuperBtnEffect.gameObject.SetActive(true);
            SetRewardDisplay(mPreSuperChapter);
        }
        currentPage = index;
        CheckLeftRightBtn();
    }
    private void RisEventListener()
    {
        UIEventListener.Get(mLeft).onClick = OnClickLeftChapter;
        UIEventListener.Get(mRight).onClick = OnClickRightChapter;
        UIEventListener.Get(mNormalBtn).onClick = OnClickNormalBtn;
        UIEventListener.Get(mSuperBtn).onClick = OnClickSuperBtn;
        UIEventListener.Get(mNextBtn).onClick = OnClickNextBtn;

        UIEventListener.Get(mShop).onClick = OnClickShopBtn;
        UIEventListener.Get(mVip).onClick = OnClickVipBtn;
        UIEventListener.Get(mSuit).onClick = OnClickSuitBtn;
        UIEventListener.Get(mSkill).onClick = OnClickSkillBtn;
        UIEventListener.Get(mBaoshi).onClick = OnClickBaoshiBtn;
    }

    private void OnClickShopBtn(GameObject go)
    {
        // Each shop button opens its controller's UI; no state on this screen changes.
        ShopController.getInstance().InitUI();
    }

    private void OnClickSuitBtn(GameObject go)
    {
        // The tab id must be set before InitUI so that the gift shop opens on that tab. The same
        // flow is used with ids 1028 and 1010 below.
        GiftShoppingController.getInstance().SetGiftShopTab(1025);
        GiftShoppingController.getInstance().InitUI();
    }

    private void OnClickVipBtn(GameObject go)
    {
        VipController.getInstance().InitUI();
    }

    private void OnClickSkillBtn(GameObject go)
    {
        GiftShoppingController.getInstance().SetGiftShopTab(1028);
        GiftShoppingController.getInstance().InitUI();
    }

    private void OnClickBaoshiBtn(GameObject go)
    {
        GiftShoppingController.getInstance().SetGiftShopTab(1010);
        GiftShoppingController.getInstance().InitUI();
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mLeft).onClick = null;
        UIEventListener.Get(mRight).onClick = null;
        UIEventListener.Get(mNormalBtn).onClick = null;
        UIEventListener.Get(mSuperBtn).onClick = null;

        UIEventListener.Get(mShop).onClick = null;
        UIEventListener.Get(mSuit).onClick = null;
        UIEventListener.Get(mVip).onClick = null;
        UIEventListener.Get(mSkill).onClick = null;
        UIEventListener.Get(mBaoshi).onClick = null;
    }
    //切换到普通章节
    private void OnClickNormalBtn(GameObject go)
    {
        // Panel switches wait for the crossfade to end, because ChangeChapter reads currentPage to
        // decide which chapter to finish.
        if (isChangeChapter)
        {
            return;
        }
        ChangePanel(0);

    }
    //切换到精英章节
    private void OnClickSuperBtn(GameObject go)
    {
        if (isChangeChapter)
        {
            return;
        }
        ChangePanel(1);
    }
    /// <summary>
    /// Sends the reached chapter and section of the shown type to CarbonMissionController, with 0
    /// as the last argument. It then opens team formation with type 2, the same flow as clicking a
    /// section.
    /// </summary>
    private void OnClickNextBtn(GameObject go)
    {
        int isvip = 0;
        List<int> chapterinfo = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(currentPage);
        CarbonMissionController.getInstance().SetClickCarbonInfo(chapterinfo[0], chapterinfo[1],currentPage, isvip);
        TeamFormationController.getInstance().SetType(2);
        TeamFormationController.getInstance().InitUI();
    }
    private void OnClickReturnMain(GameObject go)
    {
        UIManager.CloseUI("force/ui/gamelevelui/gamelevelsui");
    }
    /// <summary>
    /// 点击左侧的切换章节按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickLeftChapter(GameObject go)
    {
        // Like the other paging handlers, this ignores clicks while a crossfade is running.
        if (isChangeChapter)
        {
            return;
        }
        // The target is one before the shown chapter and must lie in 1..max. With chapter 1 shown,
        // the target 0 is rejected.
        int chapter = 0;
        int chaptermax = 0;
        if (currentPage == 0)
        {
            chapter = currentNormalChapter - 1;
            chaptermax = currentNormalChapterMax;
         }
        else if (currentPage == 1)
        {
            chapter = currentSuperChapter - 1;
            chaptermax = currentSuperChapterMax;
        }
        if (chapter < 1 || chapter > chaptermax)
        {
            return;
        }
        // GotoChapter updates the current index first, so CheckLeftRightBtn sees the target
        // chapter.
        GotoChapter(chapter);
        CheckLeftRightBtn();
    }
    /// <summary>
    /// 点击右侧的切换章节按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickRightChapter(GameObject go)
    {
        if (isChangeChapter)
        {
            return;
        }
        // The target is one after the shown chapter. With chapter 3 shown and 3 reached, the
        // target 4 exceeds the max and is rejected.
        int chapter = 0;
        int chaptermax = 0;
        if (currentPage == 0)
        {
            chapter = currentNormalChapter + 1;
            chaptermax = currentNormalChapterMax;

        }
        else if (currentPage == 1)
        {
            chapter = currentSuperChapter + 1;
            chaptermax = currentSuperChapterMax;
        }
        if (chapter < 1 || chapter > chaptermax)
        {
            return;
        }
        GotoChapter(chapter);
        CheckLeftRightBtn();
    }

    /// <summary>
    /// Sets arrow visibility for the shown page. Chapter 1 of 1 hides both arrows, 2 of 4 shows
    /// both, and 4 of 4 shows only the left one. The activeSelf checks skip SetActive calls that
    /// would change nothing.
    /// </summary>
    private void CheckLeftRightBtn()
    {
        int currentChapter = 0;
        int currentChapterMax = 0;
        if (currentPage == 0)
        {
            currentChapter = currentNormalChapter;
            currentChapterMax = currentNormalChapterMax;

        }
        else if (currentPage == 1)
        {
            currentChapter = currentSuperChapter;
            currentChapterMax = currentSuperChapterMax;
        }
        if (currentChapter == 1)
        {
            if (mLeft.activeSelf)
            {
                mLeft.gameObject.SetActive(false);
            }
            if (currentChapterMax == 1)
            {
                if (mRight.activeSelf)
                {
                    mRight.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!mRight.activeSelf)
                {
                    mRight.gameObject.SetActive(true);
                }
            }
        }
        else if (currentChapter >= currentChapterMax)
        {
            if (!mLeft.activeSelf)
            {
                mLeft.gameObject.SetActive(true);
            }
            if (mRight.activeSelf)
            {
                mRight.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!mLeft.activeSelf)
            {
                mLeft.gameObject.SetActive(true);
            }
            if (!mRight.activeSelf)
            {
                mRight.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Must be called every frame by the owner. Without it, queued tasks never run and a started
    /// crossfade never finishes, which leaves all paging and panel clicks blocked.
    /// </summary>
    public void OnUpdate()
    {
        if (mTaskList.Count != 0)
        {
            for (int i = 0; i < mTaskList.Count; i++)
            {
                mTaskList[i].Invoke();
            }
        }
        if (isChangeChapter)
        {
            ChangeChapter();
        }

    }
    private void AddTask(VoidDelegate call)
    {
        if (!mTaskList.Contains(call))
        {
            mTaskList.Add(call);
        }
    }
    private void RemoveTask(VoidDelegate call)
    {
        if (mTaskList.Contains(call))
        {
            mTaskList.Remove(call);
        }
    }
    /// <summary>
    /// page1 is the incoming chapter and page2 is the one that was on screen. For type 0 the target
    /// stays closed (isActive false, section clicks ignored) until ChangeChapter opens it. For type
    /// 1 it is opened here, which also builds its data. The incoming page starts half-transparent
    /// and active, then the flag starts the fade.
    /// </summary>
    public void GotoChapter(int chapter)
    {
        if (currentPage == 0)
        {
            CarbonChapter chap = GetChapter(currentPage, chapter);
            chap.Close();
            page1 = chap.transform.GetComponent<UIWidget>();
            // Read before the current index is overwritten on the next line, so page2 is the
            // outgoing chapter.
            page2 = GetChapter(currentPage, currentNormalChapter).transform.GetComponent<UIWidget>();
             currentNormalChapter = chapter;


        }
        else if (currentPage == 1)
        {
            CarbonChapter chap = GetChapter(currentPage, chapter);
            chap.Close();
            chap.Open();
           page1 = chap.transform.GetComponent<UIWidget>();
            page2 = GetChapter(currentPage, currentSuperChapter).transform.GetComponent<UIWidget>();
             currentSuperChapter = chapter;

        }
        page1.alpha = 0.5f; 
        page1.gameObject.SetActive(true);
        isChangeChapter = true;
    }
    private UIWidget page1;
    private UIWidget page2;
    private bool isChangeChapter = false;
    /// <summary>
    /// Each frame raises the incoming alpha by 2 per second and lowers the outgoing alpha by 3 per
    /// second. From 1, the outgoing page reaches 0 in about 1/3 s, about 20 frames at 60 fps. The
    /// end state is then forced to exactly 1 and 0 and the old page is hidden.
    /// </summary>
    private void ChangeChapter()
    {
        if (page2.alpha > 0)
        {
            page1.alpha += (Time.deltaTime*2);
            page2.alpha -= (Time.deltaTime * 3);
        }
        else
        {
            page1.alpha = 1;
            page2.alpha = 0;
            page2.gameObject.SetActive(false);
            isChangeChapter = false;
            CarbonChapter cc=null;
            if (currentPage == 0)
            {
                cc = GetChapter(currentPage, currentNormalChapter);
                mPreNormalChapter = cc;
            }
            else if (currentPage == 1)
            {
                cc = GetChapter(currentPage, currentSuperChapter);
                mPreSuperChapter = cc;
            }
            // Open must come before SetRewardDisplay because its first call builds mRewardList. It
            // also records the chapter as the last finished one, so a later ChangePanel shows its
            // rewards.
            cc.Open();
            SetRewardDisplay(cc);
        }

    }

    /// <summary>
    /// Fills the slots in order from the chapter's rewards and hides any slot beyond the list.
    /// Stars are summed over the mission's sections at 3 per section. For example, 12 stars over 6
    /// sections gives 12/18, a bar width of (int)(502 * 0.667) = 334 and the text "12/18".
    /// </summary>
    private void SetRewardDisplay(CarbonChapter chapter)
    {
        List<StarRewardState> rewardslist = chapter.mRewardList;
        for (int i = 0; i < mRewards.Count; i++)
        {
            if (i < rewardslist.Count)
            {
                mRewards[i].SetData(rewardslist[i]);
            }
            else
            {
                mRewards[i].SetData(null);
            }
        }
        int starnums = 0;
        int starmax = 0;
        for (int i = 0; i < chapter.mMission.sections.Count; i++)
        {
            starnums += chapter.mMission.sections[i].star;
            starmax += 3;
        }
        float temp = starmax == 0 ? 0 : (float)starnums / starmax;
        // A zero ratio, including a chapter with no sections, hides the bar rather than drawing it
        // at width 0.
        if (temp == 0)
        {
            mStarBar.gameObject.SetActive(false);
		}
        else
        {
            if (!mStarBar.gameObject.activeSelf)
            {
                mStarBar.gameObject.SetActive(true);
            }
            mStarBar.width = (int)(StarBarLength * temp);
        }
        mStarNum.text = starnums + "/" + starmax; 
       
    }

    /// <summary>
    /// Drops the arrow references, then hands off to the base teardown.
    /// </summary>
    public override void Destroy()
    {
        mReturn = null;
        mLeft = null;
        mRight = null;
        base.Destroy();
    }
}
/// <summary>
/// Wraps one instantiated chapter prefab and its UserMission. The sections, stars and reward states
/// are built once, on the first Open.
/// </summary>
public class CarbonChapter
{

    private GameObject mpass;
    private GameObject mnopass;
    public GameObject root;//模型的根节点 
    public Transform transform;
    public Transform mSubTrans;
    public UserMission mMission;
    /// <summary>
    /// Set by Open and cleared by Close. Both section click handlers do nothing while it is false.
    /// </summary>
    public bool isActive ;
    public Transform mArrowTrans;
    /// <summary>
    /// Guards InitCarbonData so that sections are styled and rewards added to mRewardList only
    /// once, however often Open is called.
    /// </summary>
    public bool Inited = false;
    public List<StarRewardState> mRewardList;
    /// <summary>
    /// Init only finds the "levels" and "arrow" children and creates an empty reward list. No
    /// progress or config data is read until Open.
    /// </summary>
    public static CarbonChapter CreatChapter(UserMission mission, GameObject model)
    {
        CarbonChapter chapter = new CarbonChapter();
        chapter.mMission = mission;
        chapter.root = model;
        chapter.transform = model.transform;
        chapter.Init();
        return chapter;
    }

    private void Init()
    {   
        mSubTrans= transform.FindChild("levels");
        mArrowTrans = transform.FindChild("arrow");
        mRewardList = new List<StarRewardState>();
    }
    //副本章节信息初始化
    private void InitCarbonData()
    {
        //填充数据 
        UnityEngine.Debug.Log("get init");
        if (!Inited)
        {
            Inited = true;
            int chapterid = 1;
            // The chapter id falls back to 1 when no mission is attached.
            if (mMission != null)
            {
                chapterid = mMission.chapter;
            }
            List<int> chapterinfo = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(mMission.type);
            int currentchapter = chapterinfo[0];
            int currentsection = chapterinfo[1];
            if (mMission.type == 0)
            {
                NMissionData nmdata = ConfigManager.Instance.MissionConfigClass.GetMissionData(chapterid);
                transform.FindChild("name").GetComponent<UILabel>().text = nmdata.name;
            }
            else if (mMission.type == 1)
            {
                SMissionData smdata = ConfigManager.Instance.SMissionConfigClass.GetMissionData(chapterid);
                transform.FindChild("name").GetComponent<UILabel>().text = smdata.name;
            }
            // Sections are looked up by name, so the children must be named 1..childCount.
            for (int i = 1; i <= mSubTrans.childCount; i++)
            {
                string stage = i.ToString();
                Transform cur = mSubTrans.FindChild(stage);
                UISprite icon = cur.FindChild("pic").GetComponent<UISprite>();
                // Overwritten on every pass, so these fields only ever hold the nodes of the
                // section being styled.
                mpass = cur.FindChild("num/pass").gameObject;
                mnopass = cur.FindChild("num/nopass").gameObject;
                int currentstate;
                int starnums;
                int isboss=0;

                SubMissionData smdata=null;
                if (mMission.type == 0)
                {
                    smdata = ConfigManager.Instance.MissionConfigClass.GetSubMissionData(chapterid, i);
                }
                else
                {
                    smdata = ConfigManager.Instance.SMissionConfigClass.GetSubMissionData(chapterid, i);
                }
                // When config has no entry, isboss stays 0 and the section is drawn as an ordinary
                // one.
                if (smdata == null)
                {
                    Debug.LogError(" have no :" + chapterid + "  " + i);
                }
                else
                {
                    isboss = smdata.isBoss;
                }
                if (chapterid > currentchapter)
                {
                    currentstate = SectionState.Locked;
                    starnums = 0;
                    UIEventListener.Get(cur.gameObject).onClick = this.OnClickShowLockCarbon;
                }
                else if (chapterid < currentchapter)
                {
                    currentstate = SectionState.Passed;
                    // A passed chapter reads stars from sections[i - 1], so the mission needs an
                    // entry for every child section.
                    starnums = mMission.sections[i - 1].star;
                    UIEventListener.Get(cur.gameObject).onClick = this.OnClickShowCarbonInfo;

                }
                else
                {
                    starnums = 0;
                    if (currentsection > i)
                    {
                        currentstate = SectionState.Passed;
                        UIEventListener.Get(cur.gameObject).onClick = this.OnClickShowCarbonInfo;
                        starnums = mMission.sections[i - 1].star;
                    }
                    else if (currentsection == i)
                    {
                        // The current section may have no entry yet, so its stars default to 0 in
                        // that case.
                        if (i <= mMission.sections.Count)
                        {
                            starnums = mMission.sections[i - 1].star;
                        }
                        else
                        {
                            starnums = 0;
                        }
                        currentstate = SectionState.Current;
                        UIEventListener.Get(cur.gameObject).onClick = this.OnClickShowCarbonInfo;
                    }
                    else
                    {
                        currentstate = SectionState.Locked;
                        UIEventListener.Get(cur.gameObject).onClick = this.OnClickShowLockCarbon;
                        starnums = 0;
                    }   
                }
                // A locked section after the first dims the arrow that leads into it,
                // "arrow(i-1)", to half alpha.
                if (currentstate==SectionState.Locked && i>1)
                {
                    mArrowTrans.FindChild("arrow" + (i - 1)).GetComponent<UIWidget>().alpha = 0.5f;
                }
                // A passed boss gets its passed visuals here. The state is then forced to Boss, so
                // the chain below only hides the number, while the stars are still set afterwards.
                if (isboss==1)
                {
                    if (currentstate == SectionState.Passed)
                    {
                        cur.FindChild("cicle").gameObject.SetActive(true);
                        icon.spriteName = "chapter03";
                        cur.FindChild("boss").gameObject.SetActive(false);
                        cur.FindChild("passBoss").gameObject.SetActive(true);
                    }
                    currentstate = SectionState.Boss;
                }
                if (currentstate == SectionState.Boss)
                {
                    cur.FindChild("num").gameObject.SetActive(false); 
                }
                 else if (currentstate == SectionState.Current)
                 {
                     icon.spriteName = "chapter03";
                    cur.FindChild("cicle").gameObject.SetActive(true);

                    mnopass.SetActive(false);
                     cur.FindChild("num/current").gameObject.SetActive(true);
                     cur.FindChild("tag").gameObject.SetActive(true);
                 }
                else if (currentstate == SectionState.Passed)
                {
                    mnopass.SetActive(false);
                    mpass.SetActive(true);
                    cur.FindChild("num/current").gameObject.SetActive(false);
                    icon.spriteName = "chapter02";
                }
                else if (currentstate == SectionState.Locked)
                {
                    icon.spriteName = "chapter01";
                }
                // Shows star1 to star3 up to the earned count; 2 stars shows star1 and star2 and
                // hides star3.
                for (int j = 1; j < 4; j++)
                {
                    string star = "star" + j;
                    if (j <= starnums)
                    {
                        cur.FindChild(star).gameObject.SetActive(true);
                    }
                    else
                    {
                        cur.FindChild(star).gameObject.SetActive(false);
                    }
                }
            }
            SetRewardData();
        }
    }
    /// <summary>
    /// Reads the chapter's star-reward config and fetches the mission again from the main role,
    /// then sums the earned stars (3 possible per section). It adds one StarRewardState per config
    /// entry, carrying the claim state, the totals and the reward index. An unknown type leaves
    /// rewardsinfo null, so the Count read below throws.
    /// </summary>
    private void SetRewardData()
    {
        List<StarReward> rewardsinfo = null;
     
        if (mMission.type == 0)
        {
            rewardsinfo = ConfigManager.Instance.MissionConfigClass.GetChapterReward(mMission.chapter);
        }
        else if (mMission.type == 1)
        {
            rewardsinfo = ConfigManager.Instance.SMissionConfigClass.GetChapterReward(mMission.chapter);
        }
        else
        {
            Debug.LogError("get reward data fail mission type :" + mMission.type);
        }
        //获取当前章节数据和奖励配置数据  
        UserMission currentumdata =ServiceManager.ServiceScene.GetMainRole().GetUserMission(mMission.type,mMission.chapter);
        int starnums = 0;
        int starmax = 0;
        int totalnums = currentumdata.sections.Count;
        for (int i = 0; i < currentumdata.sections.Count; i++)
        {
            starnums += currentumdata.sections[i].star;
            starmax += 3;
        }
        totalnums = rewardsinfo.Count;

        for (int i = 0; i < rewardsinfo.Count; i++)
        {
            StarRewardState data = new StarRewardState(); 

            data.state = GetMissionStarRewardState(currentumdata, rewardsinfo[i].starnum, rewardsinfo[i].index);
            data.rewarddata = rewardsinfo[i];
            data.starnums = starnums;
            data.starmaxnums = starmax;
            data.chapter = currentumdata.chapter;
            data.type = currentumdata.type;
            data.index = rewardsinfo[i].index;
            mRewardList.Add(data);
        }
    }
    /// <summary>
    /// 获取当前章节的奖励领取状态
    /// </summary>
    /// <param name="mission"></param>
    /// <param name="stars"></param>
    /// <returns></returns>
    public int GetMissionStarRewardState(UserMission mission, int stars, int index)
    { 
        int result = 0;
        int starnums = 0;
        for (int i = 0; i < mission.sections.Count; i++)
        {
            starnums += mission.sections[i].star;
        }
        string[] tempresult = mission.award_geted.Split('_');
        result = int.Parse(tempresult[index]);
        if (result == 0)
        {
            if (stars > starnums)
            {
                return RewardState.InProcess;
            }
            return RewardState.OnHand;
        }
        return RewardState.Geted;
    }
    //显示副本的详细信息
    private void OnClickShowCarbonInfo(GameObject go)
    {
        if (!isActive)
        {
            return;
        }
        int stage = int.Parse(go.name);
        int chapter = mMission.chapter;
        int type = mMission.type;
        UnityEngine.Debug.LogError("chapterType:" + type);
        CarbonMissionController.getInstance().SetClickCarbonInfo(chapter, stage, type,stage <= mMission.sections.Count ? mMission.sections[stage-1].star : 0);
        TeamFormationController.getInstance().SetType(2);
        TeamFormationController.getInstance().InitUI();
    }
    /// <summary>
    /// Shows the locked-section hint text, only while the chapter is active.
    /// </summary>
    void OnClickShowLockCarbon(GameObject go)
    {
        if (!isActive)
        {
            return;
        }
        string label=TextItemManager.getInstance().GetText("carbon_reward_secion_locked");
        MsgHintController.getInstance().Hint(label);
        Debug.LogError("lock secenechapter:" + mMission.chapter + "section :" + go.name); 
    }
    //关闭章节
    public void Close()
    {
       isActive = false;
        root.gameObject.SetActive(false);
    }
    //打开章节
    public void Open()
    {
         isActive = true;
        root.gameObject.SetActive(true);
        InitCarbonData();
    }
    public void OnUpdate()
    {

    }
    private void RisEventListener()
    {

    }
    private void RemoveListener()
    {

    }
    /// <summary>
    /// Destroys the prefab instance and drops the references to it.
    /// </summary>
    public void OnDestroy()
    {
        GameObjectTool.Destroy(root);
        this.root = null;
        this.transform = null;
        this.mSubTrans = null;
        mMission = null;
    }
     
}

//每个星级奖励的组件
public class RewardBox
{
    public GameObject root;//模型的根节点 
    public Transform transform;
    public UILabel starnum;
    public GameObject cicle;
    public UISprite rewardpic;
    public int State;
    public StarRewardState rewarddata;
    private GameObject mEffect;//领取时候的特效 
    private int mType=0; 
    /// <summary>
    /// Same value as UICarbon.StarBarLength. A box needing 9 of 18 stars sits at x = 251, where the
    /// bar fill ends once 9 stars are earned.
    /// </summary>
    public float StarBarLength = 502;
    public static RewardBox CreatReward(StarRewardState reward, GameObject model)
    {
        RewardBox box = new RewardBox();
        box.root = model;
        box.rewarddata = reward;
        box.transform = model.transform;
        box.Init();
        return box;
    }
    /// <summary>
    /// A state other than the three handled keeps the previous sprite and effects and only updates
    /// the label and position.
    /// </summary>
    public void SetData(StarRewardState reward)
    {
        rewarddata = reward;
        if (reward == null)
        {
            root.gameObject.SetActive(false);
            return;
        }
        root.gameObject.SetActive(true);
        State = rewarddata.state; 
        starnum.text =  rewarddata.rewarddata.starnum + string.Empty;
        if (State == RewardState.OnHand)
        {
            rewardpic.spriteName = "bx02";
            cicle.gameObject.SetActive(true);
            rewardpic.color = Color.white;
            mEffect.gameObject.SetActive(true);
        }
        else if (State == RewardState.InProcess)
        {
            rewardpic.spriteName = "boxcolose";
            cicle.gameObject.SetActive(false);
            rewardpic.color = Color.white;
            mEffect.gameObject.SetActive(false);
        }
        else if (State == RewardState.Geted)
        {
            rewardpic.spriteName = "boxempty";
            rewardpic.color = Color.black; 
            cicle.gameObject.SetActive(false);
            mEffect.gameObject.SetActive(false);
        }
        // The box's x is its required stars over the chapter maximum times the bar length. A
        // maximum of 0 puts it at 0.
        float temp = rewarddata.starmaxnums == 0 ? 0 : (float)rewarddata.rewarddata.starnum / rewarddata.starmaxnums;
        transform.localPosition = new Vector3(temp * StarBarLength, 0, 0);
    }
    /// <summary>
    /// The child lookups must come before SetData, which uses them. CreatReward passes null here,
    /// so a new box starts hidden.
    /// </summary>
    public void Init()
    {
        cicle = transform.FindChild("cicle").gameObject;
        starnum = transform.FindChild("star/num").GetComponent<UILabel>();
        rewardpic = transform.FindChild("pic").GetComponent<UISprite>();
        mEffect = transform.FindChild("effect").gameObject;
        SetData(rewarddata); 
        RisEventListener();
    }
    private void RisEventListener()
    {
        UIEventListener.Get(rewardpic.gameObject).onClick = OnClickPic;
    }
    private void RemoveListener()
    {
        UIEventListener.Get(rewardpic.gameObject).onClick = null;
    }
    /// <summary>
    /// Opens the reward dialog with this box's data and subscribes to its close event. The handler
    /// below unsubscribes itself, so each click gets one response.
    /// </summary>
    private void OnClickPic(GameObject go)
    {

        RewardBoxController.getInstance().SetData(rewarddata);
        RewardBoxController.getInstance().InitUI();
        RewardBoxController.getInstance().AddEventListener("RewardBoxClose", GetRewardBoxRespon);
    }

    /// <summary>
    /// The close event must pass back a StarRewardState (or null, which hides the box). The cast
    /// throws for any other type.
    /// </summary>
    void GetRewardBoxRespon(object args)
    {
        RewardBoxController.getInstance().RemoveEventListener("RewardBoxClose",GetRewardBoxRespon);
        StarRewardState state = (StarRewardState)args; 
        SetData(state);
    }
    /// <summary>
    /// Clears the click handler before destroying the box's object.
    /// </summary>
    public void OnDestroy()
    {
        RemoveListener();
        GameObjectTool.Destroy(root);
        root = null;
        transform = null;
        starnum = null;
        rewardpic = null;
        rewarddata = null;
    }
}

//星级奖励领取状态数据
public class StarRewardState
{
    public int state;
    public int starnums;
    public int starmaxnums;
    public StarReward rewarddata;
    public int type;
    public int index; 
    public int chapter;//章节数
 }
//章节进度状态
public class SectionState
{ 
    public const int Passed = 1;
    public const int Locked = 3;
    public const int Current = 2;
    public const int Boss = 4;
}
