/*
 * Runs one fight at a time through a lazily created singleton. It gathers and preloads resource
 * paths, spawns heroes, an optional baby companion and enemies, and routes deaths, wins, losses
 * and revives to the UI controllers. A caller picks the mode first, with SetCarbon for a
 * chapter/section level (mFightType 1) or SetLabelFightInformation for a round-based label fight
 * (mFightType 2). It then calls PreLoadRes, waits for ResLoaded to turn true, calls Init (or
 * FirstFightInit/SecondFightInit for the guided fights), and finishes with UnLoad. Fight-over and
 * pause flags live in IHelp, and most entry points check them before acting.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightManager
{
	/// <summary>
	/// Created on the first GetInstance call and never replaced, so every field that UnLoad leaves
	/// alone (mBabyId, mFightCombo, mChapter, mChapterName and others) carries into the next fight.
	/// </summary>
	private static FightManager _self = null;

	public static FightManager GetInstance()
	{
		if (_self != null) return _self;
		_self = new FightManager();
		return _self;
	}

	/// <summary>
	/// Resource paths collected by the preload steps, mostly deduplicated with Contains before each
	/// add. The same list is handed to IResManager.AddResTask for loading and later to UnLoadRes,
	/// so every path added here is also released on UnLoad.
	/// </summary>
	private List<string> mPreLoadList;
	private string mMap = string.Empty;
	/// <summary>
	/// Set true only by OnFightPreLoadComplete and back to false by UnLoad; ResLoaded exposes it so
	/// a caller can wait before calling Init.
	/// </summary>
	private bool mResLoaded;

	private GameObject mScene;
	
	/// <summary>
	/// The hero the player currently controls; it is always one of mMainFightModels once
	/// InitMainModel has run, and ChangeMainRole swaps it.
	/// </summary>
	private IFightModel mMainFightModel;

	/// <summary>
	/// Last boss spawned by CreateEnemyCallBack; FightWinLevel clears it in the first-fight guide
	/// branch.
	/// </summary>
	private IFightModel mMainBossModel;
	private List<IFightModel> mMainFightModels;

	/// <summary>
	/// Nonzero only after OkBabyNum picks a baby from config. It survives the level reload because
	/// UnLoad does not reset it. LoadRoleRes preloads that hero's model and InitBabyModel consumes
	/// the id and sets it back to 0.
	/// </summary>
	private int mBabyId;
	private IFightModel mBabyFightModel;

	private List<IFightModel> mEnemyFightModel;

	private Transform mFightContainer;
	/// <summary>
	/// Spawn point transforms keyed 1 to 5, filled by InitEnvironment from EnemyCreater_1 to
	/// EnemyCreater_5. Creator numbers passed to CreatDoor, CreateEnemy and PlayCreateEnemyEffect
	/// must fall in that range, or the dictionary indexer throws KeyNotFoundException.
	/// </summary>
	private Dictionary<int , Transform> mEnemyCreater;

	private Transform mRoleCreater;

	/// <summary>
	/// 0 reads level data from MissionConfigClass; any other value reads from SMissionConfigClass.
	/// </summary>
	private int mChapterType;
	private int mChapter = 1;
	private int mSection = 1;
	private string mChapterName =  string.Empty;
	private string mSectionName = string.Empty;
	/// <summary>
	/// Suffix of the FightContainer/RoleCreater_ object where heroes spawn, taken from mission or
	/// label config; for example 2 selects RoleCreater_2.
	/// </summary>
	private int mRoleCreatePos = 1;
	private int mShowFightAward;
	/// <summary>
	/// Nonzero means a boss spawn is deferred and then followed by this story, with the camera
	/// pointed at the boss; UnLoad resets it to 0.
	/// </summary>
	private int mFightStoryId;
	/// <summary>
	/// Keyed by round number, that is one more than EnemyWaveManager's current wave; CheckStory
	/// looks up mStorys and CheckEnemyInfo looks up mEnemyInfos.
	/// </summary>
	private Dictionary<int , MStoryData> mStorys;
	private Dictionary<int , MEnemyInfoData> mEnemyInfos;

	private Vector3 mLastMainRolePos = Vector3.zero;

	/// <summary>
	/// Makes FightWin and FightLose run at most once per fight; only UnLoad clears it.
	/// </summary>
	private bool mIsShowFightResult = false;

	private ModelStateInstance mModelStateInstance;
	private EnemyHintInstance mEnemyHintInstance;

	private List<NpcObject> mFightMainNpcs;
	private NpcObject mFightBabyNpc;
	private int mSceneType = 1;

	private string hintpath = "force/model/hint";
	private string hintbosspath = "force/model/hintboss";
	
	private SubMissionData mSubMissionData;
	/// <summary>
	/// Highest combo reported through SetCombo; it is written to the role when the fight is won or
	/// lost.
	/// </summary>
	private int mFightCombo;
	
	private bool mFightStart;
	
	private bool mPveBack = false;
	
	private bool mPvlBack = false;

	private bool mFightOver;

	private bool mBossDie;

	private string labdoorpath = "force/effect/labeleffects/door";
	private string labpointpath = "force/effect/labeleffects/point";
	private string babypath1 = "force/model/card/3000004";
	private string babypath2 = "force/model/card/3000005";
	private string babypath3 = "force/model/card/3000006";
	private string babypath4 = "force/model/card/3000007";

	/// <summary>
	/// 1 for level fights, 2 for label fights. While it is still 0, PreLoadRes, Init and
	/// RemoveFightModel all do nothing.
	/// </summary>
	private int mFightType;

	private MagicPointInstance mMagicPointInstance;

	/// <summary>
	/// Dash-separated value from try_obj. Field 0 is a kind (1 names a hero npc id, 0 an item id),
	/// field 1 is that id, and field 2 is an id that WinActionCallBack and FightLose pass to
	/// StoryController. LoadEnemysRes empties it when the player already owns the hero or item.
	/// </summary>
	private string mTryUseInfo = string.Empty;

	/// <summary>
	/// 1 makes LoadRoleRes preload the four babypath card models. It is zeroed whenever a real baby
	/// hero is found or the VIP level is exactly 4.
	/// </summary>
	private int mTryBaby = 0;

	/// <summary>
	/// -1 means no trial hero. Otherwise LoadRoleRes fields a single temporary hero with this npc
	/// id instead of the player's formation.
	/// </summary>
	private int mTryHeroId = -1;

	private int mGiftId;

	public int GetTryBaby()
	{
		return mTryBaby;
	}

	public void SetPve(bool pve)
	{
		mPveBack = pve;
	}

	public void SetPvL (bool pvl)
	{
		mPvlBack = pvl;
	}

	public void SetBossDie (bool die)
	{
		mBossDie = die;
	}

	public int GetFightType()
	{
		return mFightType;
	}

	public void SetFightStart (bool start)
	{
		mFightStart = start;
	}

	public bool GetFightStart ()
	{
		return mFightStart;
	}

	public bool GetBossDie ()
	{
		return mBossDie;
	}

	public bool GetPve ()
	{
		return mPveBack;
	}

	public int GetCarbonType ()
	{
		return mChapterType;
	}

	public bool GetPvl ()
	{
		return mPvlBack;
	}

	public bool ResLoaded()
	{
		return mResLoaded;
	}

	/// <summary>
	/// Removes itself before setting the flag, so each AddEventListener in a PreLoad method is
	/// matched by exactly one removal and a later preload does not find an old listener still
	/// attached.
	/// </summary>
	private void OnFightPreLoadComplete(object args)
	{
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_FightPreLoadComplete", OnFightPreLoadComplete);
		mResLoaded = true;
	}

	/// <summary>
	/// Keeps only the maximum: calls with 5, then 12, then 8 leave mFightCombo at 12.
	/// </summary>
	public void SetCombo (int _combo)
	{
		if (_combo > mFightCombo) {
			mFightCombo = _combo;
		}
	}
	
	/// <summary>
	/// Switches to level mode and must be called before PreLoadRes, because mFightType picks the
	/// preload path. For example, type 0, chapter 3, section 2 later produces the map key "0-3-2"
	/// for StartLevel, FinishLevel and FailLevel.
	/// </summary>
	public void SetCarbon(int type , int chapter , int section)
	{
		mChapter = chapter;
		mSection = section;
		mChapterType = type;
		mFightType = 1;
	}

	public string GetChapterName ()
	{
		return mChapterName;
	}

	public string GetSectionName ()
	{
		return mSectionName;
	}
	
	public int GetChapter()
	{
		return mChapter;
	}

	
	public int GetSection()
	{
		return mSection;
	}

	public int GetChapterType()
	{
		return mChapterType;
	}

	public string GetTryUseInfo()
	{
		return mTryUseInfo;
	}

	/// <summary>
	/// Dispatches on mFightType to the level or label preload. Both only queue work; completion is
	/// signalled later through Event_FightPreLoadComplete.
	/// </summary>
	public void PreLoadRes()
	{
		Debug.LogError("load res start:");
		if (mFightType == 1) {
			PreLoadLevelRes();
		} else if (mFightType == 2) {
			PreLoadLabelRes();
		}
		Debug.LogError("load res over:");
	}

	/// <summary>
	/// Clears the fight-over, pause and boss-dead state left by a previous fight, then builds a
	/// fresh preload list. LoadEnemysRes must run before LoadRoleRes, because it sets
	/// mSubMissionData, mTryHeroId and mTryBaby, and LoadRoleRes reads those.
	/// </summary>
	private void PreLoadLevelRes ()
	{
		IHelp.SetFightOver(false);
		IHelp.SetGamePause(false);
		SetBossDie(false);

		// Registered before AddResTask is given the same event name, so the listener is already in
		// place when that event is dispatched.
		IClientEventManager.ClientDispatcher.AddEventListener("Event_FightPreLoadComplete", OnFightPreLoadComplete);
		
		mPreLoadList = new List<string>();

		mPreLoadList.Add(labdoorpath);

		LoadEnemysRes();
		LoadRoleRes();

		// Builds "type-chapter-section", for example "1-4-2" for chapter type 1, chapter 4,
		// section 2.
		string mapName = mChapterType + "-" + mChapter + "-" + mSection;
		CSharpRoot.Instance.StartLevel(mapName);
		
		IResManager.Instance.AddResTask(mPreLoadList, "Event_FightPreLoadComplete");
	}

	/// <summary>
	/// Reads the sub-mission for mChapter/mSection, resolves the trial offer, copies story,
	/// enemy-info, map and spawn settings into fields, and then adds to mPreLoadList every model,
	/// sound and skill effect for the distinct enemy npc ids across all waves.
	/// </summary>
	private void LoadEnemysRes ()
	{
		if( mChapterType == 0)
		{
			mSubMissionData = ConfigManager.Instance.MissionConfigClass.GetSubMissionData(mChapter , mSection);
			mChapterName =  ConfigManager.Instance.MissionConfigClass.GetMissionData(mChapter).name;
			mTryUseInfo = mSubMissionData.try_obj;
			mTryBaby = mSubMissionData.try_baby;
		}
		else
		{
			mSubMissionData = ConfigManager.Instance.SMissionConfigClass.GetSubMissionData(mChapter , mSection);
			mChapterName = ConfigManager.Instance.SMissionConfigClass.GetMissionData(mChapter).name;
			mTryUseInfo = mSubMissionData.try_obj;
			mTryBaby = mSubMissionData.try_baby;
		}

		if (mFightType == 2) {
			mTryBaby = 1;
		}

		// Resolves the trial offer. With "1-25-…" npc 25 becomes mTryHeroId unless the role
		// already owns npc 25, in which case the offer is dropped. With "0-…" an owned item drops
		// the offer, and an unowned one leaves the string in place for the win or lose story.
		if (mTryUseInfo != string.Empty) {
			int useType = int.Parse (mTryUseInfo.Split ('-') [0]);
			if (useType == 1) {
				int npcId = int.Parse(mTryUseInfo.Split ('-') [1]);
				NpcObject npc = ServiceManager.ServiceScene.GetMainRole().GetNpc(npcId);
				if(npc != null)
				{
					mTryUseInfo = string.Empty;
				}
				else
				{
					mTryHeroId = int.Parse(mTryUseInfo.Split ('-') [1]);
				}
			} else if (useType == 0) {
				int itemId = int.Parse (mTryUseInfo.Split ('-') [1]);
				ItemObject item = ServiceManager.ServiceScene.GetMainRole().GetItem(itemId);
				if(item != null)
				{
					mTryUseInfo = string.Empty;
				}
			}
		}
		
		mFightStoryId = mSubMissionData.storyid;
		mStorys = mSubMissionData.mStory;
		mEnemyInfos = mSubMissionData.mEnemyInfo;
		mMap = mSubMissionData.map;
		mSceneType = mSubMissionData.sceneType;
		mShowFightAward = mSubMissionData.show_award;
		Debug.LogError (mMap);
		mSectionName = mSubMissionData.name;
		mRoleCreatePos = mSubMissionData.rolecreate;		
		string enemys = mSubMissionData.enemy;

		List<int> npcids = new List<int>();
	
		// The enemy string holds '|'-separated waves. In each wave, part 1 after ';' lists
		// ','-separated entries whose first '_' field is an npc id. For example
		// "1;101_2,102_1|2;101_3" yields ids 101 and 102, each kept once.
		string[] waves = enemys.Split ('|');
		for(int j = 0; j < waves.Length; j++)
		{
			// Empty pieces, such as one left by a trailing '|', are skipped.
			if (waves [j] == string.Empty)
				continue;
			
			string wave = waves [j];
			string[] wavesplits =wave.Split (';');
			
			string enemy = wavesplits [1];
			
			string[] enemyDatas = enemy.Split (',');
			
			for (int i = 0; i < enemyDatas.Length; i++) {
				string[] enemyData = enemyDatas [i].Split ('_');
				int npcId = int.Parse (enemyData [0]);
				if(!npcids.Contains(npcId))
				{
					npcids.Add(npcId);
				}
			}
		}

		// Skill ids are collected without duplicates first, so each skill's effects, buff model,
		// sounds and warning are looked up only once below.
		List<int> skillids = new List<int>();
		for (int j = 0; j < npcids.Count; j++) {
			NpcData npc = ConfigManager.Instance.NpcConfigClass.GetNpcData (npcids [j]);

			if(npc == null)
			{
				Debug.LogError("npc null:" + npcids [j]);
			}

			if (!mPreLoadList.Contains (npc.model)) {
				mPreLoadList.Add (npc.model);
			}
			
			if (npc.skillId != 0 && (!skillids.Contains (npc.skillId))) {
				skillids.Add (npc.skillId);
			}

			if(npc.attacksound1!=string.Empty && (!mPreLoadList.Contains(npc.attacksound1)))
			{
				mPreLoadList.Add(npc.attacksound1);
			}
			
			if(npc.attacksound2!=string.Empty && (!mPreLoadList.Contains(npc.attacksound2)))
			{
				mPreLoadList.Add(npc.attacksound2);
			}
			
			if(npc.attacksound3!=string.Empty && (!mPreLoadList.Contains(npc.attacksound3)))
			{
				mPreLoadList.Add(npc.attacksound3);
			}
			
			if(npc.beattacksound!=string.Empty && (!mPreLoadList.Contains(npc.beattacksound)))
			{
				mPreLoadList.Add(npc.beattacksound);
			}
		}
		
		for (int j = 0; j < skillids.Count; j++) {
			SkillData skill = ConfigManager.Instance.SkillConfigClass.GetSkillData (skillids [j]);
			if(skill == null)
			{
				Debug.LogError("skillid:" + skillids [j]);
			}
			if(skill.effect !=string.Empty && (!mPreLoadList.Contains(skill.effect)))
			{
				mPreLoadList.Add(skill.effect);
			}
			if(skill.effect1 !=string.Empty && (!mPreLoadList.Contains(skill.effect1)))
			{
				mPreLoadList.Add(skill.effect1);
			}
			if(skill.effect2 !=string.Empty && (!mPreLoadList.Contains(skill.effect2)))
			{
				mPreLoadList.Add(skill.effect2);
			}

			if(skill.buffmodel !=string.Empty && (!mPreLoadList.Contains(skill.buffmodel)))
			{
				mPreLoadList.Add(skill.buffmodel);
			}
			if(skill.sound !=string.Empty && (!mPreLoadList.Contains(skill.sound)))
			{
				mPreLoadList.Add(skill.sound);
			}
			if(skill.skillsound !=string.Empty && (!mPreLoadList.Contains(skill.skillsound)))
			{
				mPreLoadList.Add(skill.skillsound);
			}
			if(skill.warning != string.Empty && (!mPreLoadList.Contains(skill.warning)))
			{
				mPreLoadList.Add(skill.warning);
			}
		}
	}

	/// <summary>
	/// Adds the fixed fight sounds, effects and UI, then the models, sounds and skill assets of
	/// every fielded hero and of the baby if one applies. It also sets mFightMainNpcs and
	/// mFightBabyNpc, which InitMainModel and InitBabyModel use later.
	/// </summary>
	private void LoadRoleRes ()
	{
		List<int> skillids= new List<int> ();
		
		int occ = ServiceManager.ServiceScene.GetMainRole ().GetOcc ();
		OccData occData = ConfigManager.Instance.OccConfigClass.GetOccData (occ);
		// The occupation's skill is added to the skill list only when nonzero.
		int normalAttack = occData.skillId;
		if (normalAttack != 0 && (!skillids.Contains (normalAttack))) {
			skillids.Add (normalAttack);
		}
		
		// Skill 4003 is always added, so its effects are preloaded for every fight.
		skillids.Add (4003 );
		
		mPreLoadList.Add ("force/sound/walk");
		mPreLoadList.Add ("force/sound/win");
		mPreLoadList.Add ("force/sound/lose");
		mPreLoadList.Add ("force/sound/boom");
		mPreLoadList.Add ("force/effect/beattack");
		mPreLoadList.Add ("force/sound/fightbg");
		mPreLoadList.Add ("force/sound/fightbgboss");
		mPreLoadList.Add ("force/sound/bossdie");
		mPreLoadList.Add ("force/sound/jiasu");

		mPreLoadList.Add ("force/effect/qiehuan");
		mPreLoadList.Add ("force/effect/fuhuo");
		mPreLoadList.Add ("force/effect/chusheng");
		mPreLoadList.Add ("force/effect/yan");
		mPreLoadList.Add ("force/effect/blue");
		mPreLoadList.Add ("force/effect/red");
		mPreLoadList.Add ("force/effect/rolearrow");
		mPreLoadList.Add ("force/effect/baozha");
		mPreLoadList.Add ("force/effect/baozhaboss");
		mPreLoadList.Add ("force/effect/jiasu");
		mPreLoadList.Add ("force/effect/win");
		mPreLoadList.Add ("force/effect/win_jinbi");


		mPreLoadList.Add ("force/ui/fightherosui/fightui");
		mPreLoadList.Add ("force/ui/battlelabel/numlabel");
		mPreLoadList.Add ("force/model/hp");
		mPreLoadList.Add (hintpath);
		mPreLoadList.Add (hintbosspath);
		
		mPreLoadList.Add ("force/model/card2/4000000");
		
		// With no trial hero the player's formation npcs fight; otherwise only the trial hero
		// does.
		if (mTryHeroId == -1) {
			mFightMainNpcs = ServiceManager.ServiceScene.GetMainRole ().GetFormationNpc ();
		} else {
			// The trial hero gets a fresh id from GetRandomNpcId, level 1 and isFormation 1, so
			// InitMainModel makes it the controlled hero.
			NpcObject npc = new NpcObject();
			npc.id = ServiceManager.ServiceScene.GetRandomNpcId();
			npc.npcId = mTryHeroId;
			npc.level = 1;
			npc.isFight = 1;
			npc.isFormation = 1;
			
			mFightMainNpcs = new List<NpcObject>();
			mFightMainNpcs.Add(npc);
		}
		
		NpcObject mainNpc = null;
		HeroData heroData = null;
		for (int i = 0; i < mFightMainNpcs.Count; i++) {
			mainNpc = mFightMainNpcs [i];
			heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData (mainNpc.npcId);
			if (!mPreLoadList.Contains (heroData.model)) {
				mPreLoadList.Add (heroData.model);
			}
			if (heroData.skillId != 0 && (!skillids.Contains (heroData.skillId))) {
				skillids.Add (heroData.skillId);
			}
			if(heroData.attacksound1!=string.Empty && (!mPreLoadList.Contains(heroData.attacksound1)))
			{
				mPreLoadList.Add(heroData.attacksound1);
			}
			
			if(heroData.attacksound2!=string.Empty && (!mPreLoadList.Contains(heroData.attacksound2)))
			{
				mPreLoadList.Add(heroData.attacksound2);
			}
			
			if(heroData.attacksound3!=string.Empty && (!mPreLoadList.Contains(heroData.attacksound3)))
			{
				mPreLoadList.Add(heroData.attacksound3);
			}
			
			if(heroData.beattacksound!=string.Empty && (!mPreLoadList.Contains(heroData.beattacksound)))
			{
				mPreLoadList.Add(heroData.beattacksound);
			}
		}
		// Baby precedence: a baby chosen by OkBabyNum (mBabyId) comes first, then the role's
		// formation baby, and only when neither exists does mTryBaby 1 queue the four card models.
		// A found baby always zeroes mTryBaby.
		heroData = null;
		if (mBabyId != 0) {
			heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mBabyId);
			mTryBaby = 0;
		}

		if(heroData == null)
		{
			mFightBabyNpc = ServiceManager.ServiceScene.GetMainRole().GetFormationBabyNpc();
			if(mFightBabyNpc != null)
			{
				heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mFightBabyNpc.npcId);
				mTryBaby = 0;
			}
			else if(mTryBaby == 1)
			{
				mPreLoadList.Add(babypath1);
				mPreLoadList.Add(babypath2);
				mPreLoadList.Add(babypath3);
				mPreLoadList.Add(babypath4);
			}
		}
		int vip = ServiceManager.ServiceScene.GetMainRole ().GetVip ();
		// VIP level exactly 4 suppresses the trial baby, whatever was decided above.
		if(vip == 4)
		{
			mTryBaby = 0;
		}
		// The baby's own skill is not added to skillids; only its model and sounds are queued.
		if(heroData != null)
		{
			if(!mPreLoadList.Contains(heroData.model))
			{
				mPreLoadList.Add(heroData.model);
			}
			
			if(heroData.attacksound1!=string.Empty && (!mPreLoadList.Contains(heroData.attacksound1)))
			{
				mPreLoadList.Add(heroData.attacksound1);
			}
			
			if(heroData.attacksound2!=string.Empty && (!mPreLoadList.Contains(heroData.attacksound2)))
			{
				mPreLoadList.Add(heroData.attacksound2);
			}
			
			if(heroData.attacksound3!=string.Empty && (!mPreLoadList.Contains(heroData.attacksound3)))
			{
				mPreLoadList.Add(heroData.attacksound3);
			}
			
			if(heroData.beattacksound!=string.Empty && (!mPreLoadList.Contains(heroData.beattacksound)))
			{
				mPreLoadList.Add(heroData.beattacksound);
			}
		}
		
		// Queues each collected skill's effect, effect1, effect2, buff model, sound, skill sound
		// and warning, skipping empty strings and paths already queued.
		for(int j = 0 ; j < skillids.Count; j++)
		{
			SkillData skill = ConfigManager.Instance.SkillConfigClass.GetSkillData(skillids[j]);
			if(skill == null)
			{
				Debug.LogError("skillid:" + skillids[j]);
			}
			if(skill.effect !=string.Empty && (!mPreLoadList.Contains(skill.effect)))
			{
				mPreLoadList.Add(skill.effect);
			}
			if(skill.effect1 !=string.Empty && (!mPreLoadList.Contains(skill.effect1)))
			{
				mPreLoadList.Add(skill.effect1);
			}
			if(skill.effect2 !=string.Empty && (!mPreLoadList.Contains(skill.effect2)))
			{
				mPreLoadList.Add(skill.effect2);
			}

			if(skill.buffmodel !=string.Empty && (!mPreLoadList.Contains(skill.buffmodel)))
			{
				mPreLoadList.Add(skill.buffmodel);
			}
			if(skill.sound !=string.Empty && (!mPreLoadList.Contains(skill.sound)))
			{
				mPreLoadList.Add(skill.sound);
			}
			if(skill.skillsound !=string.Empty && (!mPreLoadList.Contains(skill.skillsound)))
			{
				mPreLoadList.Add(skill.skillsound);
			}
			if(skill.warning != string.Empty && (!mPreLoadList.Contains(skill.warning)))
			{
				mPreLoadList.Add(skill.warning);
			}
		}

		Debug.LogError("load res over:");
	}

	/// <summary>
	/// Guided first fight: builds the environment, scripts and heroes but no baby and no first
	/// wave; the guide controller drives what follows, and UserGuideShowBaby adds the baby when
	/// needed.
	/// </summary>
	public void FirstFightInit ()
	{
		InitEnvironment ();
		InitScript ();
		InitMainModel();
		FightHeroController.getInstance().InitFirstUI();
		UserGuideController.getInstance().FirstFightStart();
	}

	/// <summary>
	/// Same setup as FirstFightInit, except that the second-fight UI and guide step are used.
	/// </summary>
	public void SecondFightInit ()
	{
		InitEnvironment ();
		InitScript ();
		InitMainModel ();
		FightHeroController.getInstance().InitSecondUI();
		UserGuideController.getInstance().SecondFightStart();
	}

	public void UserGuideShowBaby ()
	{
		InitBabyModel();
	}

	/// <summary>
	/// Needs the scene to contain "scene", "FightContainer", the RoleCreater_ object named by
	/// mRoleCreatePos and EnemyCreater_1 to EnemyCreater_5. Each lookup dereferences .transform
	/// directly on the found object.
	/// </summary>
	private void InitEnvironment()
	{
		IHelp.SetSettings();
		SceneBGSoundManager.Instance.SetVolume(0.5f);

		Debug.Log("FightManager->Init()");
		InitScene();

		// Starts the normal fight music; RemoveModel plays the same clip again after a boss dies.
		UnityEngine.Object bgmusic = IResManager.Instance.GetRes("force/sound/fightbg" , "fightbg");
		SceneBGSoundManager.Instance.Play(bgmusic);

		mFightContainer = GameObjectTool.Find("FightContainer").transform;
		string creatorPath = "FightContainer/RoleCreater_" + mRoleCreatePos;
		mRoleCreater = GameObjectTool.Find(creatorPath).transform;

		#region EnemyCreater
		mEnemyCreater = new Dictionary<int, Transform>();
		// Runs i = 1 to 5, giving exactly five spawn points keyed by their name suffix.
		for (int i = 1; i < 6; i++) {
			Transform t = GameObjectTool.Find("FightContainer/EnemyCreater_" + i).transform;
			mEnemyCreater.Add (i, t);
		}
		#endregion

		FightSoundManager.Instance.SetStaticSoundPath ("force/sound/walk");
	}

	/// <summary>
	/// Level-mode script setup: hands the raw enemy wave string to EnemyWaveManager and registers
	/// the state and hint script instances with SceneScriptManager. mEnemyFightModel is recreated
	/// here, so Init must run before any enemy is created.
	/// </summary>
	private void InitScript()
	{
		mEnemyFightModel = new List<IFightModel>();
		string enemys = mSubMissionData.enemy;
		EnemyWaveManager.GetInstance().Init(enemys);

		mModelStateInstance = new ModelStateInstance();

		mModelStateInstance.ClassName = "ModelStateInstance";
		mModelStateInstance.Init();

		SceneScriptManager.Reg(mModelStateInstance);

		mEnemyHintInstance = new EnemyHintInstance();
		mEnemyHintInstance.ClassName = "EnemyHintInstance";
		mEnemyHintInstance.Init();
		SceneScriptManager.Reg(mEnemyHintInstance);

		FightSkillManager.GetInstance().Init();

		BattleLabelManager.Instance.Init();
	}
	
	/// <summary>
	/// Level mode times each phase with realtimeSinceStartup and logs it. Label mode runs the same
	/// environment step and then its own script and model setup.
	/// </summary>
	public void Init()
	{
		if (mFightType == 1) {

			float sendTime = Time.realtimeSinceStartup;
			InitEnvironment();

			Debug.LogError("init Enviroment time :" + (Time.realtimeSinceStartup - sendTime));

			sendTime = Time.realtimeSinceStartup;
			InitScript();

			Debug.LogError("init Script time :" + (Time.realtimeSinceStartup - sendTime));
			
			sendTime = Time.realtimeSinceStartup;
			DelayInit();
			Debug.LogError("init Model time :" + (Time.realtimeSinceStartup - sendTime));
		} else if (mFightType == 2) {
			InitEnvironment();
			InitLabelScript();
			DelayInit2();
		}
		
	}

	/// <summary>
	/// Heroes are built before the baby because InitBabyModel binds the baby's AI to
	/// mMainFightModel's controller. TakeNextWave runs last, so a story set for round 1 plays
	/// before any enemy appears.
	/// </summary>
	private void DelayInit()
	{
		InitMainModel();
		
		InitBabyModel();
		
		FightHeroController.getInstance().InitUI();

		FightHeroController.getInstance().SetFightTime(mSubMissionData.fight_time , mSubMissionData.starDic);

		TakeNextWave();
	}

	/// <summary>
	/// Current label round, 1-based so it indexes mRounds directly. It moves up in RemoveLabelMode
	/// and is set back to 1 after each label win or loss.
	/// </summary>
	private int preRoundNum = 1;
	private int FightLabelId = 1;
	private LabelMissionData labeldata;
	private Dictionary<int , LabelRoundData> mRounds;
	private int versions = GameConfig.GetGreenVersions();

	/// <summary>
	/// Label mode starts the first wave immediately, with no story check, and places the first
	/// magic point.
	/// </summary>
	private void DelayInit2()
	{
		InitMainModel();
		
		InitBabyModel();

		EnemyWaveManager.GetInstance().NextWave();
		
		FightHeroController.getInstance().InitUI();
		
		FightHeroController.getInstance().SetFightTime(mRounds[preRoundNum].fight_time);
		FightHeroController.getInstance().SetTitleHide();

		mMagicPointInstance.CreatPoint();
	}

	public List<IFightModel> GetEnemyModels()
	{
		return mEnemyFightModel;
	}

	public IFightModel GetMainHero()
	{
		return mMainFightModel;
	}

	public Transform GetContainer()
	{
		return mFightContainer;
	}

	public IFightModel GetMainBoss ()
	{
		return mMainBossModel;
	}

	public void AddToStateModel(IFightModel model)
	{
		if (mModelStateInstance != null) {
			mModelStateInstance.Add (model);
		}
	}

	/// <summary>
	/// Returns the fielded heroes other than the one being controlled, in formation order; the list
	/// is empty when only one hero fights.
	/// </summary>
	public List<IFightModel> GetOtherFightModels ()
	{
		List<IFightModel> others = new List<IFightModel> ();
		for (int i = 0; i < mMainFightModels.Count; i++) {
			if (mMainFightModels[i] != mMainFightModel) {
				others.Add (mMainFightModels[i]);
			}
		}
		return others;
	}

	/// <summary>
	/// Creates one GameObject and IFightModel per entry in mFightMainNpcs, parented to
	/// mFightContainer at the role spawn point and named "role_" plus the npc's unique id. The last
	/// entry with isFormation 1 becomes mMainFightModel, and the others are shown in their little
	/// form.
	/// </summary>
	private void InitMainModel()
	{
		mMainFightModels = new List<IFightModel>();

		#region MainRole
		for(int i = 0; i < mFightMainNpcs.Count; i++)
		{
			NpcObject mainNpc = mFightMainNpcs[i];
			int mainModelId = mainNpc.npcId;
			HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mainModelId);
			int mainid = mainNpc.id;
			string bundle = ComTool.GetABNameByPath(heroData.model);
			UnityEngine.Object obj = IResManager.Instance.GetRes(heroData.model , bundle);

			GameObject maingo = GameObjectTool.Instantiate(obj);
			maingo.transform.parent = mFightContainer;
			maingo.transform.localPosition = mRoleCreater.transform.position;
			maingo.name = "role_" + mainid.ToString ();

			// Each hero gets a rolearrow child scaled to 0.2 and turned 180 degrees about Y.
			UnityEngine.Object arrow = IResManager.Instance.GetRes ("force/effect/rolearrow" , "rolearrow");
			GameObject arrowgo = GameObjectTool.Instantiate(arrow);
			arrowgo.transform.parent = maingo.transform;
			arrowgo.transform.localScale = new Vector3 (.2f , .2f , .2f);
			arrowgo.transform.localPosition = Vector3.zero;
			arrowgo.transform.localRotation = Quaternion.Euler (new Vector3 (0 , 180 , 0));
			arrowgo.name = "rolearrow";

			int quality = heroData.quality;
			Debug.LogError("quality:" + quality);
			if (quality == 4) {
			} else if (quality == 5) {
			}

			// The weapon effect is switched explicitly both ways, so a reused prefab never keeps
			// an earlier setting.
			bool hasQuality5weapon = ServiceManager.ServiceScene.GetMainRole ().HasQuality5Weapon (mainid);
			if(hasQuality5weapon)
			{
				maingo.GetComponent<RoleController>().ShowWuqiEffect(true);
			}
			else
			{
				maingo.GetComponent<RoleController>().ShowWuqiEffect(false);
			}
			
			RoleController controller = maingo.GetComponent<RoleController>();
			controller.SetId(mainid);
			RoleManager.Instance.AddMainRole(controller);

			int hp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(mainNpc);
			int attack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(mainNpc);


			IFightModel mainFightModel = IFightModel.CreateModel((int)SubType.BASEHERO , 0 , mainid , mainNpc.npcId , hp , attack , 0 , heroData.crit, heroData.hurtmiss , maingo);

			// isFight is rewritten on the shared NpcObject, so after this loop only the controlled
			// hero has isFight 1.
			if(mainNpc.isFormation == 1)
			{
				mainNpc.isFight = 1;
				mMainFightModel = mainFightModel;
				RoleManager.Instance.SetMainRole (controller);
			}
			else
			{
				mainNpc.isFight = 0;
				mainFightModel.ShowLittleModel();
			}

			mMainFightModels.Add(mainFightModel);
		}
		#endregion

		// Camera, shadow camera and command input all follow mMainFightModel, so at least one npc
		// must have had isFormation 1.
		ShadowCameraController.Instance.SetTarget (mMainFightModel.GetModel().transform);
		CommandManager.GetInstance().SetRole(mMainFightModel.GetModel());

		AddToStateModel(mMainFightModel);

		CameraController.Instance.SetTarget(mMainFightModel.GetModel().transform);
	}

	/// <summary>
	/// Rebinds every system that holds a reference to the controlled hero after ChangeMainRole:
	/// both cameras, RoleManager, CommandManager (with its pending command reset), the state
	/// script, the baby's leader and every living enemy's attack target.
	/// </summary>
	private void ResetControls ()
	{
		ShadowCameraController.Instance.SetTarget (mMainFightModel.GetModel().transform);

		RoleController controller = mMainFightModel.GetModel().GetComponent<RoleController>();
		RoleManager.Instance.SetMainRole (controller);

		CommandManager.GetInstance().SetRole (mMainFightModel.GetModel());

		CommandManager.GetInstance().ResetCommand();

		AddToStateModel(mMainFightModel);

		CameraController.Instance.SetTarget(mMainFightModel.GetModel().transform);
		if (mBabyFightModel != null) {
			BabyAIAgent agent = mBabyFightModel.GetModel().GetComponent <BabyAIAgent> ();
			agent.SetLeader(mMainFightModel.GetController());
		}
		
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			if (mEnemyFightModel[i] != null && mEnemyFightModel[i].GetModel() != null) {
				EnemyAIAgent agent = mEnemyFightModel[i].GetModel().GetComponent<EnemyAIAgent>();
				agent.SetTarget (controller);
			}
		}
	}

	/// <summary>
	/// Unpauses and applies a trial equipment. Only type 0 is handled: each base prop with PropType
	/// 1 adds its PropValue to the controlled hero's attack, so props of 30 and 20 raise it by 50.
	/// The weapon effect is turned on as well.
	/// </summary>
	public void SetTryUse (int type , int id)
	{
		IHelp.SetGamePause (false);
		if (type == 0) {
			//装备
			EquitmentData equitment = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData (id);
			List<EquitmentProp> props = equitment.baseprops;
			for (int i = 0; i < props.Count; i ++) {
				EquitmentProp prop = props[i];
				if (prop.PropType == 1 && mMainFightModel != null) {
					mMainFightModel.attack += prop.PropValue;
				}
				
			}
			if (mMainFightModel != null) {
				mMainFightModel.mController.ShowWuqiEffect(true);
			}
		}
	}

	/// <summary>
	/// Reads the formation baby again from the role, so a baby gained during the fight can be
	/// spawned right away; the game is then unpaused.
	/// </summary>
	public void InitVipBuyBabyModel ()
	{
		Debug.LogError("InitVipBuyBabyModel");
		mFightBabyNpc = ServiceManager.ServiceScene.GetMainRole().GetFormationBabyNpc();
		InitBabyModel();
		IHelp.SetGamePause(false);
	}

	/// <summary>
	/// A baby from OkBabyNum is built as a temporary npc, with a fresh id, level 1 and isFormation
	/// 4, and one baby count is deducted. A non-null mFightBabyNpc replaces it. With neither, no
	/// baby is spawned.
	/// </summary>
	private void InitBabyModel()
	{

		NpcObject babyNpc = null;
		if (mBabyId != 0) {
			babyNpc = new NpcObject();
			babyNpc.id = ServiceManager.ServiceScene.GetRandomNpcId();
			babyNpc.npcId = mBabyId;
			babyNpc.level = 1;
			babyNpc.isFormation = 4;
			babyNpc.isFight = 0;

			ServiceManager.ServiceScene.GetMainRole().DelBabyNum();
			mBabyId = 0;
		} else {
		}

		if (mFightBabyNpc != null) {
			babyNpc = mFightBabyNpc;
		}

		Debug.LogError ("baby null:" + babyNpc);
		
		if (babyNpc == null) {
			return;
		}
		
		#region Baby
		NpcObject npc = babyNpc;
		int modelId = npc.npcId;
		HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(modelId);
		int id = npc.id;
		string bundle = ComTool.GetABNameByPath(heroData.model);
		UnityEngine.Object obj = IResManager.Instance.GetRes(heroData.model , bundle);

		GameObject go = GameObjectTool.Instantiate(obj);
		// Both quality child objects are switched on whenever the prefab has them, independent of
		// the hero's quality.
		if(go.transform.FindChild("quality_4")!=null)
			go.transform.FindChild("quality_4").gameObject.SetActive(true);
		if(go.transform.FindChild("quality_5")!=null)
			go.transform.FindChild("quality_5").gameObject.SetActive(true);
		go.transform.parent = mFightContainer;
		// The NavMeshAgent stays off while the object is moved and is turned back on only after
		// the model is created, so the agent takes up the spawn point instead of the instantiation
		// position.
		go.GetComponent<NavMeshAgent>().enabled = false;
		
		// Spawns 2.5 units along Z from the hero spawn point, so the baby does not overlap the
		// hero.
		go.transform.localPosition = mRoleCreater.transform.position + new Vector3(0 , 0, 2.5f);
		go.name = "role_" + id.ToString ();
		
		RoleController controller = go.GetComponent<RoleController>();
		controller.SetId(id);
		RoleManager.Instance.AddMainRole(controller);
		
		int hp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(npc);
		int attack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(npc);
		
		IFightModel mainFightModel = IFightModel.CreateModel(3 , 0 , id , modelId , hp , attack , 0 , heroData.crit , heroData.hurtmiss , go);
		mBabyFightModel = mainFightModel;

		go.GetComponent<NavMeshAgent>().enabled = true;

		// The baby follows the controlled hero; ResetControls and Relive rebind this leader
		// whenever the main hero changes or revives.
		BabyAIAgent babyAIAgent = go.AddComponent <BabyAIAgent> ();
		babyAIAgent.SetAIData (0 , 75 , 75 , 100 , 101, 101, 1, 1);
		babyAIAgent.SetLeader (mMainFightModel.GetController());
		babyAIAgent.SetTimeForAttack (1);
		babyAIAgent.SetAttackDistance (3.5f);

		NavMeshAgent agent = go.GetComponent<NavMeshAgent> ();
		agent.speed = 7;

		AddToStateModel (mainFightModel);
		
		#endregion
	}

	/// <summary>
	/// Saves the current hero's position, hides it, shows the model whose id is newid in its big
	/// form at that spot, rebinds controls, and plays the switch effect there. When lastid is -1
	/// the swap is forced and skips the null check on mMainFightModel.
	/// </summary>
	public void ChangeMainRole (int lastid , int newid)
	{
		if (lastid != -1) {
			if (mMainFightModel != null) {
				mLastMainRolePos = RoleManager.Instance.GetMainRolePos ();
				
				mMainFightModel.HideModel();
				
				IFightModel newFightModel = GetModelById(newid);
				newFightModel.ShowBigModel();
				newFightModel.ShowModel();
				mMainFightModel = newFightModel;
				mMainFightModel.SetPosition (mLastMainRolePos);
				
				ResetControls();
				
				FightHeroController.getInstance().SetHeroData();
				
				FightSkillManager.GetInstance().PlayEffect (mLastMainRolePos , mFightContainer , "force/effect/qiehuan");
			}
		} else {
			mLastMainRolePos = RoleManager.Instance.GetMainRolePos ();
			
			mMainFightModel.HideModel();
			
			IFightModel newFightModel = GetModelById(newid);
			newFightModel.ShowBigModel();
			newFightModel.ShowModel();
			mMainFightModel = newFightModel;
			mMainFightModel.SetPosition (mLastMainRolePos);
			
			ResetControls();
			
			FightHeroController.getInstance().SetHeroData();
			
			FightSkillManager.GetInstance().PlayEffect (mLastMainRolePos , mFightContainer , "force/effect/qiehuan");
		}

	}
	
	public IFightModel GetMainRole()
	{
		return mMainFightModel;
	}

	public IFightModel GetBaby ()
	{
		return mBabyFightModel;
	}

	private void InitScene()
	{
		mScene = GameObjectTool.Find("scene");
	}
	
	/// <summary>
	/// Places a door prefab at the spawn point door.pos, parented to the fight container and named
	/// "door_" plus that position.
	/// </summary>
	public GameObject CreatDoor(EnemyDoor door)
	{
		string bundle = ComTool.GetABNameByPath(labdoorpath);
		UnityEngine.Object obj = IResManager.Instance.GetRes(labdoorpath , bundle);
		GameObject go = GameObjectTool.Instantiate(obj);
		go.transform.parent = mFightContainer;
		go.transform.localPosition = mEnemyCreater[door.pos].localPosition;
		go.name = "door_" + door.pos.ToString ();
		go.SetActive (true);
		return go;
	}

	/// <summary>
	/// A boss shows the boss UI unless the first-fight guide check is active. When the level has a
	/// story, spawning the boss is deferred through CSharpEnumerator.YieldReturn; every other enemy
	/// spawns at once.
	/// </summary>
	public void CreateEnemy(int enemyId , int creator)
	{
		NpcData npc = ConfigManager.Instance.NpcConfigClass.GetNpcData(enemyId);
		if(npc.isBoss == 1)
		{
			if(!UserGuideController.getInstance().StartCheckFirstFight())
			{
				FightBossController.getInstance().InitUI();
			}
			if (mFightStoryId != 0) {
				CSharpEnumerator.Instance.YieldReturn (2 , enemyId , creator , CreateEnemyCallBack);
			} else {
				CreateEnemyCallBack (enemyId , creator);
			}
		}
		else
		{
			CreateEnemyCallBack(enemyId , creator);
		}
	}

	/// <summary>
	/// Returns early when the fight is already over, which matters because boss spawns can arrive
	/// here after a delay. It builds the enemy at the creator's spawn point, points its AI at the
	/// controlled hero and registers it for state updates, hints and the spawn effect.
	/// </summary>
	private void CreateEnemyCallBack (int enemyId , int creator)
	{
		if (IHelp.GetFightOver ()) {
			return;
		}
		NpcData npc = ConfigManager.Instance.NpcConfigClass.GetNpcData(enemyId);
		int id = ServiceManager.ServiceScene.GetRandomNpcId();
		string bundle = ComTool.GetABNameByPath(npc.model);
		UnityEngine.Object obj = IResManager.Instance.GetRes(npc.model , bundle);

		GameObject go = GameObjectTool.Instantiate(obj);
		//自动寻路
		EnemyAIAgent agent = go.AddComponent<EnemyAIAgent>();
		agent.SetTarget (CommandManager.GetInstance().GetMainRoleController());
		agent.SetAttackDistance (npc.attackDistance);

		RoleController controller = go.GetComponent<RoleController>();
		controller.SetId(id);
		RoleManager.Instance.AddEnemyRole(controller);

		go.transform.parent = mFightContainer;
		// The agent is off while the enemy is moved to the spawn point and back on only after its
		// fight model exists.
		go.GetComponent<NavMeshAgent>().enabled = false;
		go.transform.localPosition = new Vector3(mEnemyCreater[creator].localPosition.x , mEnemyCreater[creator].localPosition.y , mEnemyCreater[creator].localPosition.z);
		go.name = "npc_" + id.ToString ();

		int maxhp = npc.hp;
		int attack = npc.attack;
		int def = npc.def;
		int crit = npc.crit;
		
		int type = 1;
		
		// A boss clears the boss-dead flag, uses model type ACTIVEBOSS and shows the boss health
		// bar; other enemies use type 1.
		if (npc.isBoss == 1) {

			SetBossDie(false);

			type = (int)SubType.ACTIVEBOSS;
			FightHeroController.getInstance().ShowBossHp(enemyId, maxhp);
			// In Unity a lower avoidancePriority wins when agents avoid each other, so bosses (5)
			// push ordinary enemies (50) aside.
			go.GetComponent<NavMeshAgent>().avoidancePriority = 5;
		} else {
			go.GetComponent<NavMeshAgent>().avoidancePriority = 50;
		}

		// Large enemies, scale 1.5 or more, get the boss priority even when they are not bosses.
		if (npc.scale >=1.5f) {
			go.GetComponent<NavMeshAgent>().avoidancePriority = 5;
		}

		IFightModel fightmodel = IFightModel.CreateModel(type , npc.isBoss , id , enemyId , maxhp , attack , def , crit , npc.hurtmiss , go);
		
		go.GetComponent<NavMeshAgent>().enabled =true;
		
		mEnemyFightModel.Add(fightmodel);
		
		AddToStateModel(fightmodel);
		
		AddEnemyHint(npc.isBoss , fightmodel);

		EnemyWaveManager.GetInstance().CreateEnemyEffect(creator , npc.isBoss);
		
		// With a story, the camera moves to the boss and the story plays; StoryCallBack moves the
		// camera back afterwards.
		if (npc.isBoss == 1) {
			mMainBossModel = fightmodel;
			if (mFightStoryId != 0) {
				CameraController.Instance.SetTarget (go.transform);
				ShadowCameraController.Instance.SetTarget (go.transform);
				PlayStory (mFightStoryId , StoryCallBack);
			}
		}
	}

	/// <summary>
	/// A normal enemy gets the chusheng effect at its spawn point and a boss gets the fuhuo effect.
	/// </summary>
	public void PlayCreateEnemyEffect (int creator , int isBoss)
	{
		Vector3 from = new Vector3 (mEnemyCreater[creator].localPosition.x , mEnemyCreater[creator].localPosition.y , mEnemyCreater[creator].localPosition.z);
		if (isBoss != 1) {
			FightSkillManager.GetInstance().PlayEffect (from , mFightContainer , "force/effect/chusheng");
		} else {
			FightSkillManager.GetInstance().PlayEffect (from , mFightContainer , "force/effect/fuhuo");
		}
	}
	
	/// <summary>
	/// The controlled hero gets SetCommandNone rather than a pause, a dead baby is left alone, and
	/// every enemy is paused.
	/// </summary>
	public void GamePause()
	{
		IHelp.SetGamePause (true);
		mMainFightModel.mController.SetCommandNone();
		if (mBabyFightModel != null) {
			if(!mBabyFightModel.IsDie())
				mBabyFightModel.mController.SetCommandPause();
		}

		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			mEnemyFightModel[i].mController.SetCommandPause();
		}
	}
	
	/// <summary>
	/// The controlled hero is not resumed here, because GamePause gave it no paused command to
	/// undo.
	/// </summary>
	public void GameResume()
	{
		IHelp.SetGamePause (false);
		if (mBabyFightModel != null) {
			if(!mBabyFightModel.IsDie())
				mBabyFightModel.mController.SetCommandResume();
		}

		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			mEnemyFightModel[i].mController.SetCommandResume();
		}

	}

	/// <summary>
	/// Pauses and disables the InputManager under the UI camera's parent before the story UI opens.
	/// The heroes stay visible, unlike in PlayStory.
	/// </summary>
	private void PlayStoryRound (int id , VoidDelegate callback)
	{
		Debug.LogError("play story round :" + id);
		GamePause ();
		Camera uiCamera = IHelp.GetUICamera();
		uiCamera.transform.parent.FindChild ("InputManager").gameObject.SetActive(false);
		StoryController.getInstance().SetStoryId (id , callback);
		StoryController.getInstance().InitUI();
	}


	/// <summary>
	/// Hides the hero and baby during a boss story; StoryCallBack shows them again.
	/// </summary>
	private void PlayStory (int id , VoidDelegate callback)
	{
		GamePause ();
		Camera uiCamera = IHelp.GetUICamera();
		uiCamera.transform.parent.FindChild ("InputManager").gameObject.SetActive(false);
		if (mMainFightModel != null) {
			mMainFightModel.HideModel();
		}
		if (mBabyFightModel != null) {
			mBabyFightModel.HideModel();
		}
		StoryController.getInstance().SetStoryId (id , callback);
		StoryController.getInstance().InitUI();
	}

	/// <summary>
	/// Called after a round story: after StoryCallBack restores play it shows the round's enemy
	/// info and starts the wave that CheckStory held back.
	/// </summary>
	private void StoryCallBackRound()
	{
		StoryCallBack ();
		CheckEnemyInfo();
		EnemyWaveManager.GetInstance().NextWave();

	}

	/// <summary>
	/// Undoes PlayStory: resumes, re-enables input, shows the hero and baby, and points both
	/// cameras at the hero again.
	/// </summary>
	private void StoryCallBack()
	{
		GameResume();
		Camera uiCamera = IHelp.GetUICamera();
		uiCamera.transform.parent.FindChild ("InputManager").gameObject.SetActive(true);
		if (mMainFightModel != null) {
			mMainFightModel.ShowModel();
			CameraController.Instance.SetTarget (mMainFightModel.mModel.transform);
			ShadowCameraController.Instance.SetTarget (mMainFightModel.mModel.transform);
		}
		if (mBabyFightModel != null) {
			mBabyFightModel.ShowModel();
		}

	}

	/// <summary>
	/// Creates an inactive hint object under the UI camera's "hints" child, using the boss prefab
	/// when isboss is nonzero. It is named "hint" plus the target id, and EnemyHint receives the
	/// hints rotation.
	/// </summary>
	private void AddEnemyHint(int isboss , IFightModel target)
	{
		UnityEngine.Object hintObj = null;
		Transform uiTransform = IHelp.GetUICamera().transform;
		if (isboss == 0) {
			string bundle = ComTool.GetABNameByPath(hintpath);
			hintObj = IResManager.Instance.GetRes (hintpath , bundle);
		} else {
			string bundle = ComTool.GetABNameByPath(hintbosspath);
			hintObj = IResManager.Instance.GetRes (hintbosspath , bundle);
		}
		
		GameObject hintGo = GameObjectTool.Instantiate (hintObj);
		hintGo.transform.parent = uiTransform.FindChild ("hints");

		hintGo.transform.localPosition = Vector3.zero;
		hintGo.transform.localScale = Vector3.one;
		hintGo.transform.localRotation = Quaternion.identity;
		hintGo.name = "hint" + target.id;
		hintGo.gameObject.SetActive(false);

		EnemyHint hint = EnemyHint.CreatHint (isboss , target , hintGo , uiTransform.FindChild ("hints").localRotation.eulerAngles);
		mEnemyHintInstance.Add (hint);
	}
	
	/// <summary>
	/// Checks the baby first, then heroes, then enemies, and returns the first id match or null;
	/// ids come from npc ids or GetRandomNpcId.
	/// </summary>
	public IFightModel GetModelById(int id)
	{
		if (mBabyFightModel != null) {
			if (mBabyFightModel.id == id) {
				return mBabyFightModel;
			}
		}
		for (int i = 0; i < mMainFightModels.Count; i++) {
			if (mMainFightModels[i].id == id) {
				return mMainFightModels[i];
			}
		}
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			if (mEnemyFightModel [i].id == id) {
				return mEnemyFightModel[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns true as soon as no fielded hero is alive, and also for an empty hero list.
	/// </summary>
	private bool AllHerosDie()
	{
		bool die = true;
		for (int i = 0; i < mMainFightModels.Count; i ++) {
			if(!mMainFightModels[i].IsDie()){
				die = false;
				break;
			}
			
		}
		return die;
	}

	/// <summary>
	/// Counts enemies still alive, plus any entry whose mModel is null. For example, three entries
	/// with one dead and one model null give 2.
	/// </summary>
	public int GetEnemyCount ()
	{
		if (mEnemyFightModel == null) {
			return 0;
		}

		if (mEnemyFightModel.Count == 0) {
			return 0;
		}

		int enemyNum = 0;
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			if (!mEnemyFightModel[i].IsDie() || mEnemyFightModel[i].mModel == null) {
				enemyNum ++;
			}
		}
		return enemyNum;
	}

	/// <summary>
	/// Deals -100000 to the controlled hero and every enemy through the normal damage path, using
	/// the hero's first attack fly data.
	/// </summary>
	public void TestSetAllDie()
	{
		mMainFightModel.SetDamageAction (Vector3.zero , -100000 , false , true , mMainFightModel.GetController ().GetCurrentAttackFlyData(0));
		for (int i = 0; i < mEnemyFightModel.Count; i ++) {
			mEnemyFightModel[i].SetDamageAction (Vector3.zero , -100000 , false , true , mMainFightModel.GetController ().GetCurrentAttackFlyData(0));
		}
	}

	public void TestSetAllEnemyDie()
	{
		for (int i = 0; i < mEnemyFightModel.Count; i ++) {
			mEnemyFightModel[i].SetDamageAction (Vector3.zero , -100000 , false , true , mMainFightModel.GetController ().GetCurrentAttackFlyData(0));
		}
	}

	/// <summary>
	/// A story found for the coming round takes over, and its callback starts the wave later;
	/// otherwise the wave starts now.
	/// </summary>
	public void TakeNextWave()
	{
		if (!CheckStory ()) {
			EnemyWaveManager.GetInstance().NextWave();
		}
	}

	public void SetCameraTarget ()
	{
		if(mMainFightModel != null)
		{
			CameraController.Instance.SetTarget(mMainFightModel.mModel.transform);
		}
	}

	/// <summary>
	/// With current wave 2 the coming round is 3. If mStorys has key 3 its story plays and true is
	/// returned. Otherwise the round's enemy info, if any, is shown and false is returned.
	/// </summary>
	private bool CheckStory ()
	{
		int currentRound = EnemyWaveManager.GetInstance().GetCurrentWave() + 1;
		Debug.Log ("story round :" + currentRound);
		if (mStorys.ContainsKey (currentRound)) {

			Debug.LogError ("start round");
			PlayStoryRound (mStorys[currentRound].storyid , StoryCallBackRound);
			return true;
		}
		CheckEnemyInfo ();
		return false;
	}

	private bool CheckEnemyInfo ()
	{
		int currentRound = EnemyWaveManager.GetInstance().GetCurrentWave() + 1;
		Debug.Log ("enemy round :" + currentRound);
		if (mEnemyInfos.ContainsKey (currentRound)) {
			Debug.LogError ("int info");
			mEnemyInfos[currentRound].ShowEnemyInfo();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Level-mode death handling. An enemy is removed, with a blast effect or, for a boss, a return
	/// to normal music, and the next wave starts when none remain. A dead controlled hero either
	/// triggers revive prompts or hands control on. A dead baby is hidden and enemies target the
	/// hero again.
	/// </summary>
	private void RemoveModel(IFightModel model)
	{
		if (IHelp.GetFightOver ()) {
			return;
		}
		if( mEnemyFightModel.Contains(model))
		{
			if (model.boss == 1) {
				UnityEngine.Object bgmusic = IResManager.Instance.GetRes("force/sound/fightbg" , "fightbg");
				SceneBGSoundManager.Instance.Play(bgmusic);
			} else {
				FightSkillManager.GetInstance().PlayEffect(model.GetPosition() , mFightContainer , "force/effect/baozha");
				FightSoundManager.Instance.PlaySound("force/sound/boom");
			}

			mEnemyFightModel.Remove(model);
			
			// The last enemy of a wave leads to the next story or wave through TakeNextWave.
			if(mEnemyFightModel.Count == 0)
			{
				TakeNextWave();
			}
		}
		else if(model.id == mMainFightModel.id)
		{
			// After the boss has died, a hero death is ignored so the win flow is not replaced by
			// revive prompts.
			if(GetBossDie())
				return;
			// Once every hero is dead the fight is marked over, and the prompts below decide
			// whether it continues. At VIP below 4 with at least one baby, the baby offer comes
			// first. Otherwise, holding any of item 4005 offers Relive or FightLose, and failing
			// that a relive or novice package screen opens.
			if(AllHerosDie())
			{
				IHelp.SetFightOver(true);

				int vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
				if(vip < 4)
				{
					int babyNum = ServiceManager.ServiceScene.GetMainRole().GetBabyNum();
					if(babyNum >= 1)
					{
						string text = TextItemManager.getInstance().GetText("ReliveTips_3");
						MsgBoxController.getInstance().SetContent(text , OkBabyNum , CancelBabyNum , false);
						MsgBoxController.getInstance().InitUI();
						return;
					}
				}
				
				// The count is formatted into the prompt text, so holding 3 fills in "3".
				int num = ServiceManager.ServiceScene.GetMainRole().GetItemNum (4005);
				
				if (num > 0) {
					string text = TextItemManager.getInstance().GetText ("ReliveTips_1");
					string text2 = string.Format (text , num.ToString ());
					MsgBoxController.getInstance ().SetContent (text2 , Relive , FightLose , false);
					MsgBoxController.getInstance ().InitUI();
				}
				else
				{
					if (ServiceManager.ServiceScene.GetMainRole ().CheckNoviceGift()) {
						if (GameConfig.GetGreenVersions () == GreenVersions.RENBENEX) {
							FightReliveController.getInstance().InitUI();
						} else {
							NovicePackageController.getInstance().InitUI();
						}
					} else {
						FightReliveController.getInstance().InitUI();
					}
				}
			}
			else
			{
				// Other heroes are alive: the death position is saved and FightHeroController is
				// told to handle the switch.
				if (mMainFightModel != null) {
					mLastMainRolePos = mMainFightModel.GetPosition();
				}
				FightHeroController.getInstance().SelectHeroDie(mMainFightModel.id);
			}
		}
		else if(mBabyFightModel != null && mBabyFightModel.id == model.id)
		{
			// The baby is hidden but stays in mBabyFightModel, so Relive can revive it.
			mBabyFightModel.SetState(500);
			mBabyFightModel.HideModel();
			for (int j = 0; j < mEnemyFightModel.Count; j++) {
				if (mEnemyFightModel[j] != null && mEnemyFightModel[j].GetModel() != null) {
					EnemyAIAgent agent = mEnemyFightModel[j].GetModel().GetComponent<EnemyAIAgent>();
					agent.SetTarget (CommandManager.GetInstance().GetMainRoleController());
				}
			}
		}
		
	}

	/// <summary>
	/// Label-mode variant of RemoveModel. Clearing a round advances preRoundNum and starts the next
	/// round after its delay_time. There is no baby offer on total defeat.
	/// </summary>
	private void RemoveLabelMode(IFightModel model)
	{
		if (IHelp.GetFightOver ()) {
			return;
		}
		if( mEnemyFightModel.Contains(model))
		{
			if (model.boss == 1) {
				UnityEngine.Object bgmusic = IResManager.Instance.GetRes("force/sound/fightbg" , "fightbg");
				SceneBGSoundManager.Instance.Play(bgmusic);
			} else {
				FightSkillManager.GetInstance().PlayEffect(model.GetPosition() , mFightContainer , "force/effect/baozha");
				FightSoundManager.Instance.PlaySound("force/sound/boom");
			}
			
			mEnemyFightModel.Remove(model);
			
			if(mEnemyFightModel.Count == 0)
			{
				// With 3 rounds, clearing round 3 makes preRoundNum 4, which is over the count. It
				// is clamped back to 3 and NextWave is called immediately instead of after a
				// delay.
				preRoundNum ++;
				if(preRoundNum <= mRounds.Count)
				{
					FightHeroController.getInstance().SetFightTime(mRounds[preRoundNum].fight_time);
					CSharpEnumerator.Instance.YieldReturn(mRounds[preRoundNum].delay_time , EnemyWaveManager.GetInstance().NextWave);
				}
				else
				{
					preRoundNum = mRounds.Count;
					EnemyWaveManager.GetInstance().NextWave();
				}

				// A magic point is placed whenever preRoundNum is odd after the step, that is when
				// rounds 3, 5 and so on begin; DelayInit2 places the first one.
				if(preRoundNum%2 != 0)
				{
					mMagicPointInstance.CreatPoint();
				}

			}
		}
		else if(model.id == mMainFightModel.id)
		{
			if(GetBossDie())
				return;
			if(AllHerosDie())
			{
				IHelp.SetFightOver(true);
				
				int num = ServiceManager.ServiceScene.GetMainRole().GetItemNum (4005);
				
				if (num > 0) {
					string text = TextItemManager.getInstance().GetText ("ReliveTips_1");
					string text2 = string.Format (text , num.ToString ());
					MsgBoxController.getInstance ().SetContent (text2 , Relive , FightLose , false);
					MsgBoxController.getInstance ().InitUI();
				}
				else
				{
					Debug.LogError(222);
					if (ServiceManager.ServiceScene.GetMainRole ().CheckNoviceGift()) {
						Debug.LogError("没买");
						if (GameConfig.GetGreenVersions () == GreenVersions.RENBENEX) {
							Debug.LogError("复活礼包");
							FightReliveController.getInstance().InitUI();
						} else {
							NovicePackageController.getInstance().InitUI();
						}
					} else {
						Debug.LogError("买了");
						Debug.LogError("复活礼包");
						FightReliveController.getInstance().InitUI();
					}
				}
			}
			else
			{
				if (mMainFightModel != null) {
					mLastMainRolePos = mMainFightModel.GetPosition();
				}
				FightHeroController.getInstance().SelectHeroDie(mMainFightModel.id);
			}
		}
		else if(mBabyFightModel != null && mBabyFightModel.id == model.id)
		{
			mBabyFightModel.SetState(500);
			mBabyFightModel.HideModel();
			for (int j = 0; j < mEnemyFightModel.Count; j++) {
				if (mEnemyFightModel[j] != null && mEnemyFightModel[j].GetModel() != null) {
					EnemyAIAgent agent = mEnemyFightModel[j].GetModel().GetComponent<EnemyAIAgent>();
					agent.SetTarget (CommandManager.GetInstance().GetMainRoleController());
				}
			}
		}
		
	}

	/// <summary>
	/// Single entry for model deaths; does nothing once the fight is over or before a mode is
	/// chosen.
	/// </summary>
	public void RemoveFightModel (IFightModel model)
	{
		if (IHelp.GetFightOver ()) {
			return;
		}
		if (mFightType == 1) {
			RemoveModel (model);
		} else if (mFightType == 2) {
			RemoveLabelMode (model);
		}
	}

	/// <summary>
	/// Accepting the baby offer ends this fight, stores a baby id from config and reloads the same
	/// map. The next load preloads and spawns that baby and deducts one baby count.
	/// </summary>
	private void OkBabyNum()
	{
		IHelp.SetFightOver(true);
		mBabyId = ConfigManager.Instance.GameConfigClass.GetBabyId();
		SubMissionData subMissionData = mChapterType == 0 ? ConfigManager.Instance.MissionConfigClass.GetSubMissionData(mChapter , mSection)
			: ConfigManager.Instance.SMissionConfigClass.GetSubMissionData(mChapter , mSection);

		SwitchLevel.LoadLevel(subMissionData.map);
	}

	/// <summary>
	/// Declining the baby offer falls through to the same item 4005 and relive/novice screens that
	/// RemoveModel uses.
	/// </summary>
	private void CancelBabyNum()
	{
		int num = ServiceManager.ServiceScene.GetMainRole().GetItemNum (4005);
		if (num > 0) {
			string text = TextItemManager.getInstance().GetText ("ReliveTips_1");
			string text2 = string.Format (text , num.ToString ());
			MsgBoxController.getInstance ().SetContent (text2 , Relive , FightLose , false);
			MsgBoxController.getInstance ().InitUI();
		}
		else
		{
			Debug.LogError(333);
			if (ServiceManager.ServiceScene.GetMainRole ().CheckNoviceGift()) {
				Debug.LogError("没买");
				if (GameConfig.GetGreenVersions () == GreenVersions.RENBENEX) {
					Debug.LogError("复活礼包");
					FightReliveController.getInstance().InitUI();
				} else {
					NovicePackageController.getInstance().InitUI();
				}
			} else {
				Debug.LogError("买了");
				Debug.LogError("复活礼包");
				FightReliveController.getInstance().InitUI();
			}
		}
	}

	private void SDK_Relive()
	{
		Debug.LogError("sdk->relive");
		FightLose();
	}
	
	/// <summary>
	/// Reopens the fight, revives every hero and the baby, and rebinds the baby to the controlled
	/// hero. One item 4005 is deducted locally and the use is also reported through
	/// CSharpRoot.UseItem.
	/// </summary>
	public void Relive()
	{
		IHelp.SetFightOver(false);
		for(int i = 0 ; i < mMainFightModels.Count ;i++)
		{
			mMainFightModels[i].ReLive();
		}
		if (mMainFightModel != null) {
			mMainFightModel.ReLive();
		}
		if (mBabyFightModel != null) {
			mBabyFightModel.ReLive();
			BabyAIAgent babyAIAgent = mBabyFightModel.GetModel().GetComponent<BabyAIAgent>();
			babyAIAgent.SetLeader(mMainFightModel.GetController());
		}
		
		FightHeroController.getInstance().Relive();
		FightHeroController.getInstance().ShowDanger(false);
		
		ServiceManager.ServiceScene.GetMainRole().DelItem (4005 , 1);

		CSharpRoot.Instance.UseItem("fuhuoquan", 1, 1);
	}
	
	/// <summary>
	/// Frames the controlled hero, turns it to face the main camera, hides UI, enemies and input,
	/// and plays the win action; WinActionCallBack continues the flow.
	/// </summary>
	private void PlayWinAction()
	{
		if(mMainFightModel != null)
		{
			IHelp.SetPlayWinAction(true);
			CameraController.Instance.SetTarget (mMainFightModel.mModel.transform);
			CameraController.Instance.SetFov (-72);
			mMainFightModel.mModel.transform.forward = -IHelp.GetMainCamera().transform.forward;
			mMainFightModel.HideHpBar();
			UIManager.HideAllUI ();
			
			HideEnemyModel ();
			
			Camera uiCamera = IHelp.GetUICamera();
			uiCamera.transform.parent.FindChild("InputManager").gameObject.SetActive(false);


			FightSoundManager.Instance.PlaySound("force/sound/win");
			mMainFightModel.mController.PlayWinAction (WinActionCallBack);
		}
	}

	/// <summary>
	/// Level mode only: plays the coin effect at t and hides t.
	/// </summary>
	public void PlayWinMoneyEffect(Transform t)
	{
		if (mFightType == 1) {
			FightSkillManager.GetInstance().PlayEffect(t.position , mFightContainer , "force/effect/win_jinbi");
			t.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Hides every sibling of the hero whose name contains "npc", which includes enemies named
	/// "npc_" plus their id by CreateEnemyCallBack.
	/// </summary>
	private void HideEnemyModel()
	{
		int count = mMainFightModel.mModel.transform.parent.childCount;
		for (int i = 0 ; i < count ;i++)
		{
			Transform t = mMainFightModel.mModel.transform.parent.GetChild(i);
			if (t.name.Contains("npc"))
			{
				t.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// With a trial offer the game pauses and the story id in field 2 plays. Ids 3001, 3003 and
	/// 3004 continue to ShowWinShop, and 3002 sets mGiftId 1025 and continues to ShowWinSuit.
	/// Without an offer the win is settled right away.
	/// </summary>
	private void WinActionCallBack()
	{

		UIManager.ShowAllUI ();
		if (mTryUseInfo != string.Empty) {
			IHelp.SetGamePause (true);
			int itemId = int.Parse (mTryUseInfo.Split ('-')[2]);
			if(itemId == 3001 || itemId == 3003 || itemId == 3004 )
			{
				StoryController.getInstance().SetStoryId (itemId , ShowWinShop);
				StoryController.getInstance().InitUI();
			}
			else if(itemId == 3002)
			{
				mGiftId = 1025;
				StoryController.getInstance().SetStoryId (itemId , ShowWinSuit);
				StoryController.getInstance().InitUI();
			}
		} else {
			WinCallBack();
		}
	}

	public void FightWin()
	{
		if (mIsShowFightResult) {
			return;
		}
		mIsShowFightResult = true;
		PlayWinAction();
	}


	/// <summary>
	/// Unpauses and settles the win for the current mode.
	/// </summary>
	private void WinCallBack()
	{
		IHelp.SetGamePause(false);
		UserGuideController.getInstance().StartCheck ();
		if (mFightType == 1) {
			FightWinLevel();
		} else if (mFightType == 2) {
			FightWinLabel();
		}
	}

	private void LoseCallBack()
	{
		UserGuideController.getInstance().StartCheck ();
		if (mFightType == 1) {
			FightFail();
		} else if (mFightType == 2) {
			LabelFightFail();
		}
	}

	/// <summary>
	/// For All and Macao the win is settled at once. For RENBENEX the gift shop opens on tab
	/// mGiftId and the win is settled when it closes.
	/// </summary>
	private void ShowWinSuit()
	{
		switch (versions) {
		case GreenVersions.All:
			WinCallBack();
			break;
		case GreenVersions.Macao:
			WinCallBack();
			break;
		case GreenVersions.RENBENEX:
			GiftShoppingController.getInstance ().SetGiftShopTab (mGiftId);
			GiftShoppingController.getInstance ().SetCloseCallBack(WinCallBack);
			GiftShoppingController.getInstance().InitUI ();
			break;
		}
	}

	/// <summary>
	/// Same version split as ShowWinSuit, using the shop screen instead of the gift shop.
	/// </summary>
	private void ShowWinShop()
	{
		switch (versions) {
		case GreenVersions.All:
			WinCallBack();
			break;
		case GreenVersions.Macao:
			WinCallBack();
			break;
		case GreenVersions.RENBENEX:
			ShopController.getInstance ().SetCloseCallBack(WinCallBack);
			ShopController.getInstance().InitUI ();
			break;
		}
	}

	/// <summary>
	/// Loss counterpart of ShowWinSuit, with tab 1025 set directly.
	/// </summary>
	private void ShowLoseSuit()
	{
		switch (versions) {
		case GreenVersions.All:
			LoseCallBack();
			break;
		case GreenVersions.Macao:
			LoseCallBack();
			break;
		case GreenVersions.RENBENEX:
			GiftShoppingController.getInstance ().SetGiftShopTab (1025);
			GiftShoppingController.getInstance ().SetCloseCallBack(LoseCallBack);
			GiftShoppingController.getInstance().InitUI ();
			break;
		}
	}

	private void ShowLoseShop()
	{
		switch (versions) {
		case GreenVersions.All:
			LoseCallBack();
			break;
		case GreenVersions.Macao:
			LoseCallBack();
			break;
		case GreenVersions.RENBENEX:
			ShopController.getInstance ().SetCloseCallBack(LoseCallBack);
			ShopController.getInstance().InitUI ();
			break;
		}
	}

	/// <summary>
	/// Reports the finished level. In the first-fight guide branch it only stops music and resets
	/// the boss and start flags, and no reward or settlement is shown. Otherwise it pays gold,
	/// opens the settlement and optional award, and records stars and combo.
	/// </summary>
	private void FightWinLevel ()
	{
		string mapPath = mChapterType + "-" + mChapter + "-" + mSection;
		CSharpRoot.Instance.FinishLevel(mapPath);
		if(UserGuideController.getInstance().StartCheckFirstFight())
		{
			mMainBossModel = null;
			mFightStart = false;

			MsgBoxController.getInstance().DestroyUI();
			
			SceneBGSoundManager.Instance.Pause();
		}
		else
		{
			UIManager.CloseUI("force/ui/fightherosui/pauseui");
			MsgBoxController.getInstance().DestroyUI();

			SceneBGSoundManager.Instance.Pause();
			SubMissionData subMissionData ;
			if (mChapterType == 0) {
				subMissionData = ConfigManager.Instance.MissionConfigClass.GetSubMissionData(mChapter , mSection);
			} else {
				subMissionData = ConfigManager.Instance.SMissionConfigClass.GetSubMissionData(mChapter , mSection);
			}
			
			int goldReward = subMissionData.drop_gold;
			int star = FightHeroController.getInstance().GetFightStar();
			int useTime = FightHeroController.getInstance().GetUseTime();

			int vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
			// Each VIP level adds 50%: drop_gold 100 at VIP 2 gives 100 * 2.0 = 200, and 101 at
			// VIP 1 gives floor(151.5) = 151.
			float rate = 1.0f + 0.5f * vip;
			
			goldReward = Mathf.FloorToInt(goldReward * rate);
			
			CSharpRoot.Instance.BonusCoin(goldReward);
			
			SettleFightData data = new SettleFightData();
			
			data.isWin = 1;
			data.UseTime = useTime;
			data.Gold = goldReward;
			data.Star = star;
			
			mFightStart = false;
			
			ServiceManager.ServiceScene.GetMainRole().AddCoin(goldReward);
			
			SettleFightController.getInstance().SetFightData(data);
			
			SettleFightController.getInstance().InitUI();
			
			// The award popup needs a positive show_award and any version other than RENBENEX.
			if (mShowFightAward > 0 && GameConfig.GetGreenVersions() != GreenVersions.RENBENEX) {
				FightAwardController.getInstance().SetId(mShowFightAward);
				FightAwardController.getInstance().InitUI();
			}
			
			ServiceManager.ServiceScene.GetMainRole().UpdateMission (mChapterType , mChapter , mSection , star);
			
			ServiceManager.ServiceScene.GetMainRole().SetCombo(mFightCombo);
			
			ServiceManager.CheckMissionTask(mChapterType , mChapter , mSection);

			IHelp.SetFightOver(true);

		}
	}

	/// <summary>
	/// Settles a label win using the reward of the current preRoundNum, then resets the round
	/// counter for the next label fight.
	/// </summary>
	private void FightWinLabel ()
	{
		Debug.Log ("win !!!! ");
		UIManager.CloseUI("force/ui/fightherosui/pauseui");
		MsgBoxController.getInstance().DestroyUI();
		SceneBGSoundManager.Instance.Pause();
		FightSoundManager.Instance.PlaySound("force/sound/win");

		ServiceManager.ServiceScene.GetMainRole().SetCombo(mFightCombo);
		
		mFightStart = false;
		
		IHelp.SetFightOver(true);

		SetPvL(true);
		SettleLabelData data = new SettleLabelData();
		data.isWin = 1;
		LabGetReward (data);
		
		SettleLabelController.getInstance().SetFightData(data);
		
		SettleLabelController.getInstance().InitUI();

		preRoundNum = 1;
	}

	/// <summary>
	/// Guarded like FightWin. With a trial offer, the story id in field 2 picks the shop screen
	/// (3001, 3003, 3004) or the gift screen (3002) before LoseCallBack; otherwise the loss is
	/// settled at once.
	/// </summary>
	public void FightLose()
	{
		if (mIsShowFightResult) {
			return;
		}
		mIsShowFightResult = true;
		if (mTryUseInfo != string.Empty) {
			IHelp.SetGamePause (true);
			int itemId = int.Parse (mTryUseInfo.Split ('-')[2]);
			if(itemId == 3001 || itemId == 3003 || itemId == 3004 )
			{
				Debug.LogError(222);
				StoryController.getInstance().SetStoryId (itemId , ShowLoseShop);
				StoryController.getInstance().InitUI();
			}
			else if(itemId == 3002)
			{
				StoryController.getInstance().SetStoryId (itemId , ShowLoseSuit);
				StoryController.getInstance().InitUI();
			}
		} else {
			LoseCallBack();
		}

	}

	/// <summary>
	/// Reports the failed level, opens the loss settlement, records the combo and stops enemies.
	/// </summary>
	private void FightFail()
	{
		string mapPath = mChapterType + "-" + mChapter + "-" + mSection;
		CSharpRoot.Instance.FailLevel(mapPath);
		Debug.LogError("FightLose");

		UIManager.CloseUI("force/ui/fightherosui/pauseui");
		MsgBoxController.getInstance().DestroyUI();
		
		SceneBGSoundManager.Instance.Pause();
		
		FightSoundManager.Instance.PlaySound("force/sound/lose");
		
		SettleFightData data = new SettleFightData();
		
		data.isWin = 0;
		
		mFightStart = false;
		
		SettleFightController.getInstance().SetFightData(data);
		
		SettleFightController.getInstance().InitUI();
		
		ServiceManager.ServiceScene.GetMainRole ().SetCombo (mFightCombo);
		
		IHelp.SetFightOver(true);
		
		RoleManager.Instance.SetEnemyStop();

		// A loss with a trial offer ends here; the later gift shop is only for fights without one.
		if (mTryUseInfo != string.Empty) {
			return;
		}
		// With the charge-suit switch on, the gift shop opens on tab 1025 for RENBENEX when shop
		// id "1025" is not yet in the role's astrict list.
		if (GameConfig.GetChargeSuit() == 1) {
			List<string> astrictshops = ServiceManager.ServiceScene.GetMainRole().GetAstrictshops();
			if (!astrictshops.Contains("1025")) {
				switch (versions) {
				case GreenVersions.All:
					break;
				case GreenVersions.Macao:
					break;
				case GreenVersions.RENBENEX:
					GiftShoppingController.getInstance ().SetGiftShopTab (1025);
					GiftShoppingController.getInstance().InitUI ();
					break;
				}
			} 
		}
	}

	/// <summary>
	/// Label loss: like FightFail it stops the fight, and it also disables input and clears the
	/// hero's command. The reward comes from the last fully cleared round.
	/// </summary>
	private void LabelFightFail()
	{
		Debug.LogError("LabelFightLose");
		
		UIManager.CloseUI("force/ui/fightherosui/pauseui");
		MsgBoxController.getInstance().DestroyUI();
		
		SceneBGSoundManager.Instance.Pause();
		
		FightSoundManager.Instance.PlaySound("force/sound/lose");
		
		mFightStart = false;
		
		ServiceManager.ServiceScene.GetMainRole().SetCombo(mFightCombo);
		
		IHelp.SetFightOver(true);
		
		Camera uiCamera = IHelp.GetUICamera();
		uiCamera.transform.parent.FindChild ("InputManager").gameObject.SetActive(false);
		
		RoleManager.Instance.SetEnemyStop();
		
		GetInstance().GetMainHero().mController.SetCommandNone();
		
		SettleLabelData data = new SettleLabelData();
		data.isWin = 0;

		LabGetReward (data);

		SetPvL(true);
		SettleLabelController.getInstance().SetFightData(data);
		
		SettleLabelController.getInstance().InitUI();

		preRoundNum = 1;
	}

	/// <summary>
	/// A loss steps preRoundNum back to the last cleared round: losing during round 3 rewards round
	/// 2, and losing in round 1 gives 0 and the fixed reward "2,0;6,0". Reward text is
	/// ';'-separated "type,value" pairs. Type 2 adds coins and type 6 adds lab points, so
	/// "2,50;6,10" grants 50 coins and 10 points.
	/// </summary>
	private SettleLabelData LabGetReward(SettleLabelData data)
	{
		Debug.LogError("preRoundNum" + preRoundNum);
		if (data.isWin != 1) {
			preRoundNum --;
		}
		data.Round = preRoundNum;
		
		string reward = string.Empty;
		
		if (preRoundNum == 0)
		{
			reward = "2,0;6,0";
		}
		else
		{
			reward = mRounds[preRoundNum].reward;
		}
		Debug.LogError(reward);
		string[] rds = reward.Split(';');
		Debug.LogError("round num :" + data.Round);
		data.UseTime = FightHeroController.getInstance().GetUseLabelTime();
		// The rank is recorded with the round and use time before rewards are applied.
		ServiceManager.ServiceScene.GetMainRole().SetLabRank(data.Round, data.UseTime);
		for (int i = 0; i < rds.Length; i++) {
			string[] r = rds[i].Split(',');
			int rewardType = int.Parse(r[0]);
			int rewardValue = int.Parse(r[1]);
			if (rewardType == 2)
			{
				ServiceManager.ServiceScene.GetMainRole().AddCoin(rewardValue);
				data.Gold = rewardValue;
			}
			else if (rewardType == 6) {
				data.OldPoint = ServiceManager.ServiceScene.GetMainRole().GetLabPoint();
				ServiceManager.ServiceScene.GetMainRole().AddLabPoint(rewardValue);
				data.Point = rewardValue;
			}
		}
		return data;
	}
	
	/// <summary>
	/// Tears the fight down. It releases preloaded resources, resets per-fight flags and trial
	/// state, unloads the helper managers, unregisters the script instances and destroys all
	/// models. It needs a completed preload and Init, since it clears mEnemyCreater,
	/// mEnemyFightModel and mFightMainNpcs without null checks.
	/// </summary>
	public void UnLoad()
	{
		Debug.LogError("fight unload");
		IResManager.Instance.UnLoadRes(mPreLoadList);
		mPreLoadList = null;
		mResLoaded = false;
		
		mEnemyCreater.Clear();
		mEnemyCreater = null;
		
		mIsShowFightResult = false;
		
		IHelp.SetPlayWinAction(false);
		
		mTryHeroId = -1;
		mTryBaby = 0;
		mFightStoryId = 0;
		mTryUseInfo = string.Empty;
		
		EnemyWaveManager.GetInstance().Unload();
		FightSkillManager.GetInstance().Unload();
		FightHeroController.getInstance().DestroyUI();

		FightSoundManager.Instance.Destroy ();
		CommandManager.GetInstance().UnLoad();

		SceneBGSoundManager.Instance.Destroy ();

		ObjectPool.Instance.Destroy ();

		if (mModelStateInstance != null) {
			SceneScriptManager.UnReg(mModelStateInstance);
			mModelStateInstance = null;
		}

		if (mMagicPointInstance != null) {
			SceneScriptManager.UnReg(mMagicPointInstance);
			mMagicPointInstance = null;
		}
		
		// Only the controlled hero is destroyed here; the other fielded heroes are not touched.
		if(mMainFightModel != null)
		{
			mMainFightModel.Destroy();
			mMainFightModel = null;
		}
		if (mBabyFightModel != null) {
			mBabyFightModel.Destroy();
			mBabyFightModel = null;
		}
		for(int i = 0 ; i < mEnemyFightModel.Count ; i++)
		{
			if(mEnemyFightModel[i]!=null)
			{
				mEnemyFightModel[i].Destroy();
			}
		}
		mEnemyFightModel.Clear();
		mEnemyFightModel = null;
		if (mEnemyHintInstance != null) {
			SceneScriptManager.UnReg(mEnemyHintInstance);
			mEnemyHintInstance.OnDestroy();
			mEnemyHintInstance = null;
		}


		mFightMainNpcs.Clear();
		mFightMainNpcs = null;
		
		mFightBabyNpc = null;
	}

	/// <summary>
	/// Label preload: like PreLoadLevelRes, but it also queues the magic point effect. LoadRoleRes
	/// runs before the label enemies here.
	/// </summary>
	public void PreLoadLabelRes()
	{
		IHelp.SetFightOver(false);
		IHelp.SetGamePause(false);
		SetBossDie(false);
		
		IClientEventManager.ClientDispatcher.AddEventListener("Event_FightPreLoadComplete", OnFightPreLoadComplete);
		
		mPreLoadList = new List<string>();
		
		mPreLoadList.Add(labdoorpath);
		mPreLoadList.Add(labpointpath);
		
		LoadRoleRes();
		PreLoadLabelEnemyRes ();
		
		string mapName = mChapterType + "-" + mChapter + "-" + mSection;
		CSharpRoot.Instance.StartLevel(mapName);
		
		IResManager.Instance.AddResTask(mPreLoadList, "Event_FightPreLoadComplete");

	}

	/// <summary>
	/// Switches to label mode for label id; call before PreLoadRes.
	/// </summary>
	public void SetLabelFightInformation (int id)
	{
		FightLabelId = id;
		mFightType = 2;
	}

	/// <summary>
	/// Loads the label mission and copies its map, scene type, spawn point and rounds. It preloads
	/// each distinct enemy npc across all rounds together with skills 5000001 to 5000003. Only
	/// effect, buff model, sound and skill sound are queued for skills here.
	/// </summary>
	private void PreLoadLabelEnemyRes()
	{
		Debug.LogError("load enemy : " + FightLabelId);
		labeldata = ConfigManager.Instance.MissionLabelConfigClass.GetData(FightLabelId);
		mMap = labeldata.map;
		mSceneType = labeldata.sceneType;
		Debug.LogError (mMap);
		mRoleCreatePos = labeldata.rolecreate;
		mRounds = labeldata.mRounds;
		List<int> npcids = new List<int>();
		foreach(LabelRoundData round in mRounds.Values)
		{
			for (int i = 0 ; i < round.enemys.Count ; i++)
			{
				int npcId = round.enemys[i].id;
				if(!npcids.Contains(npcId))
				{
					npcids.Add(npcId);
				}
			}
		}

		List<int> skillids = new List<int>();
		skillids.Add (5000001);
		skillids.Add (5000002);
		skillids.Add (5000003);
		for (int j = 0; j < npcids.Count; j++) {
			NpcData npc = ConfigManager.Instance.NpcConfigClass.GetNpcData (npcids [j]);
			
			if(npc == null)
			{
				Debug.LogError("npc null:" + npcids [j]);
			}
			
			if (!mPreLoadList.Contains (npc.model)) {
				mPreLoadList.Add (npc.model);
			}
			
			if (npc.skillId != 0 && (!skillids.Contains (npc.skillId))) {
				skillids.Add (npc.skillId);
			}
			
			if(npc.attacksound1!=string.Empty && (!mPreLoadList.Contains(npc.attacksound1)))
			{
				mPreLoadList.Add(npc.attacksound1);
			}
			
			if(npc.attacksound2!=string.Empty && (!mPreLoadList.Contains(npc.attacksound2)))
			{
				mPreLoadList.Add(npc.attacksound2);
			}
			
			if(npc.attacksound3!=string.Empty && (!mPreLoadList.Contains(npc.attacksound3)))
			{
				mPreLoadList.Add(npc.attacksound3);
			}
			
			if(npc.beattacksound!=string.Empty && (!mPreLoadList.Contains(npc.beattacksound)))
			{
				mPreLoadList.Add(npc.beattacksound);
			}
		}
		
		for (int j = 0; j < skillids.Count; j++) {
			SkillData skill = ConfigManager.Instance.SkillConfigClass.GetSkillData (skillids [j]);
			if(skill == null)
			{
				Debug.LogError("skillid:" + skillids [j]);
			}
			if(skill.effect !=string.Empty && (!mPreLoadList.Contains(skill.effect)))
			{
				mPreLoadList.Add(skill.effect);
			}
			
			if(skill.buffmodel !=string.Empty && (!mPreLoadList.Contains(skill.buffmodel)))
			{
				mPreLoadList.Add(skill.buffmodel);
			}
			if(skill.sound !=string.Empty && (!mPreLoadList.Contains(skill.sound)))
			{
				mPreLoadList.Add(skill.sound);
			}
			if(skill.skillsound !=string.Empty && (!mPreLoadList.Contains(skill.skillsound)))
			{
				mPreLoadList.Add(skill.skillsound);
			}
		}
	}

	/// <summary>
	/// Label counterpart of InitScript: hands mRounds to EnemyWaveManager and also registers a
	/// MagicPointInstance, which DelayInit2 and RemoveLabelMode use to place points and UnLoad
	/// unregisters.
	/// </summary>
	private void InitLabelScript()
	{
		mEnemyFightModel = new List<IFightModel>();
		
		EnemyWaveManager.GetInstance().Init(mRounds);
		
		mModelStateInstance = new ModelStateInstance();
		
		mModelStateInstance.ClassName = "ModelStateInstance";
		mModelStateInstance.Init();
		
		SceneScriptManager.Reg(mModelStateInstance);

		mMagicPointInstance = new MagicPointInstance ();

		mMagicPointInstance.ClassName = "MagicPointInstance";
		mMagicPointInstance.Init ();

		SceneScriptManager.Reg (mMagicPointInstance);
		
		mEnemyHintInstance = new EnemyHintInstance();
		mEnemyHintInstance.ClassName = "EnemyHintInstance";
		mEnemyHintInstance.Init();
		SceneScriptManager.Reg(mEnemyHintInstance);
		
		FightSkillManager.GetInstance().Init();
		
		BattleLabelManager.Instance.Init();
	}
}
