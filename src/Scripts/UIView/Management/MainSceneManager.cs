/*
 * Lazily created singleton that preloads and starts the main city scene. PreLoadRes builds a list
 * of fixed UI, sound and chapter paths, adds the models of heroes in the player's formation and
 * the effects and sounds of their skills, and queues it with the resource manager. When the
 * completion event arrives, ResLoaded turns true and the hint UI is set up if needed. Init then
 * plays the music, opens the main city, and shows either the daily sign-in or the new-player
 * guide. UnLoad releases the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;

public class MainSceneManager
{
    private bool mResLoaded;
    private List<string> mPreLoadList;

    private static MainSceneManager _self = null;
    public static MainSceneManager GetInstance()
    {
        if (_self != null)
        {
            return _self;
        }
        _self = new MainSceneManager();
        return _self;
    }

    public bool ResLoaded()
    {
        return mResLoaded;
    }

    private void OnMainPreLoadComplete(object args)
    {
        mResLoaded = true;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainSceneLoadComplete", OnMainPreLoadComplete);
        // This matches PreLoadRes, which queues the hint UI only while it is not inited, so the
        // resource is loaded here before Init uses it.
        if (!MsgHintController.getInstance().Inited)
        {
            UnityEngine.Object res = IResManager.Instance.GetRes("force/ui/msgboxui/hintui", "hintui");
            MsgHintController.getInstance().Init(res);
        }
    }

    public void PreLoadRes()
    {
        IClientEventManager.ClientDispatcher.AddEventListener("Event_MainSceneLoadComplete", OnMainPreLoadComplete);

        mPreLoadList = new List<string>();
        mPreLoadList.Add("force/ui/maincity/uimaincity");
        // Skipped once the hint UI is inited, because it is then already set up.
        if (!MsgHintController.getInstance().Inited)
        {
            mPreLoadList.Add("force/ui/msgboxui/hintui");
        }
        mPreLoadList.Add("force/sound/mainbg");
        mPreLoadList.Add("force/model/card2/4000001");
        mPreLoadList.Add("force/ui/gamelevelui/chapter/chapter1");
        mPreLoadList.Add("force/ui/gamelevelui/chapter/chapter2");
        mPreLoadList.Add("force/ui/gamelevelui/chapter/chapter3");
        mPreLoadList.Add("force/ui/gamelevelui/chapter/chapter4");
        mPreLoadList.Add("force/ui/gamelevelui/chapter/chapter5");
        mPreLoadList.Add("force/ui/gamelevelui/chapter/chapter6");
        mPreLoadList.Add("force/ui/gamelevelui/chapter/chapter7");
        mPreLoadList.Add("force/ui/gamelevelui/schapter/chapter1");
        mPreLoadList.Add("force/ui/gamelevelui/schapter/chapter2");
        mPreLoadList.Add("force/ui/gamelevelui/schapter/chapter3");
        mPreLoadList.Add("force/ui/gamelevelui/schapter/chapter4");
        mPreLoadList.Add("force/ui/gamelevelui/schapter/chapter5");
        mPreLoadList.Add("force/ui/gamelevelui/schapter/chapter6");
        mPreLoadList.Add("force/ui/gamelevelui/schapter/chapter7");


        //加载上阵武将
        List<int> _skill = new List<int>();
        // Hero models are added only when not yet in the list, and skill ids are collected once
        // each with 0 skipped. For example, two heroes sharing skill 5 add one entry 5.
        List<NpcObject> _ListHero = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();
        for (int i = 0; i < _ListHero.Count; i++)
        {
            NpcObject _hero = _ListHero[i];
            HeroData _herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(_hero.npcId);
            if (!mPreLoadList.Contains(_herodata.model))
            {
                mPreLoadList.Add(_herodata.model);
            }
            int _skillid = _herodata.skillId;
            if (_skillid != 0 && !_skill.Contains(_skillid))
                _skill.Add(_skillid);
        }

        //开始武将动作前音效预加载
        for (int i = 0; i < _skill.Count; i++)
        {
            SkillData _skilldata = ConfigManager.Instance.SkillConfigClass.GetSkillData(_skill[i]);
            string _action = _skilldata.effect;
            string _sound = _skilldata.sound;
            string _skillsound = _skilldata.skillsound;
            // The effect is added with no empty check, while the two sounds are skipped when they
            // are an empty string.
            if (!mPreLoadList.Contains(_action))
            {
                mPreLoadList.Add(_action);
            }
            if (_sound != string.Empty && !mPreLoadList.Contains(_sound))
            {
                mPreLoadList.Add(_sound);
            }
            if (_skillsound != string.Empty && !mPreLoadList.Contains(_skillsound))
            {
                mPreLoadList.Add(_skillsound);
            }
        }

        // The list is passed with the event name, and that event makes OnMainPreLoadComplete set
        // ResLoaded.
        IResManager.Instance.AddResTask(mPreLoadList, "Event_MainSceneLoadComplete");
    }

    public void Init()
    {
        IHelp.SetSettings();
        SceneBGSoundManager.Instance.SetVolume(0.4f);

        MainCityController.getInstance().InitUI();
        UnityEngine.Object _clip = IResManager.Instance.GetRes("force/sound/mainbg", "mainbg");
        SceneBGSoundManager.Instance.Play(_clip);
        System.DateTime _t = System.DateTime.Now;

        // With the guide finished, sign-in shows when the stored last sign differs from today's
        // weekday name. Because && short-circuits, CheckTodayShowed, which writes a preference,
        // runs only in that case.
        if (UserGuideController.getInstance().CheckOver())
        {
            if (ServiceManager.ServiceScene.GetMainRole().GetLastSign() != _t.DayOfWeek.ToString() && CheckTodayShowed())
            {
                SigninController.getInstance().InitUI();
            }
        }
        else//新手引导
        {
            // A player with an empty name gets the random name UI and the first-guide flag before
            // the guide check starts.
            if (ServiceManager.ServiceScene.GetMainRole().GetName() == string.Empty)
            {
                RandomNameController.getInstance().InitUI();
                UserGuideController.getInstance().SetFirst();
            }
            UserGuideController.getInstance().StartCheck();
        }
    }
    /// <summary>
    /// 签到
    /// </summary>
    private bool CheckTodayShowed()
    {
        // Only the weekday name is stored, not the date. If "Monday" is stored and today is
        // Tuesday, it stores "Tuesday" and returns true, and a second call on that Tuesday returns
        // false.
        string olddata = PlayerPrefs.GetString("signdata", string.Empty);
        Debug.Log("olddata  " + olddata);
        if (olddata != System.DateTime.Now.DayOfWeek.ToString())
        {
            //设置日期
            string predata = System.DateTime.Now.DayOfWeek.ToString();
            PlayerPrefs.SetString("signdata", predata);
            Debug.Log("predata  " + predata);
            return true;
        }
        return false;
    }

    public void UnLoad()
    {
        // The main city controller is unloaded before the preloaded resources it may use are
        // released. PreLoadRes must have run first, or mPreLoadList is null.
        MainCityController.getInstance().UnLoad();
        IResManager.Instance.UnLoadRes(mPreLoadList);
        mPreLoadList.Clear();
        mPreLoadList = null;
        FightSoundManager.Instance.Destroy();
        mResLoaded = false;
    }
}
