/*
 * Lazily created singleton that preloads the login UI and login music, then starts the login
 * scene. PreLoadRes queues both paths with the resource manager and listens for its completion
 * event, which sets ResLoaded. Init opens the login UI and plays the music at half volume. UnLoad
 * releases the same list, so calls must run in the order PreLoadRes, then Init once ResLoaded is
 * true, then UnLoad.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class LoginSceneManager
{
    private bool mResLoaded;

    private List<string> mPreLoadList;

    private static LoginSceneManager _self = null;
    public static LoginSceneManager GetInstance()
    {
        if (_self != null)
        {
            return _self;
        }
        _self = new LoginSceneManager();
        return _self;
    }

    public bool ResLoaded()
    {
        return mResLoaded;
    }

    private void OnLoginPreLoadComplete(object args)
    {
        mResLoaded = true;
        // The listener removes itself so the next PreLoadRes can register again without a
        // duplicate handler.
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_LoginSceneLoadComplete", OnLoginPreLoadComplete);
    }

    public void PreLoadRes()
    {
        IClientEventManager.ClientDispatcher.AddEventListener("Event_LoginSceneLoadComplete", OnLoginPreLoadComplete);

        mPreLoadList = new List<string>();
        mPreLoadList.Add("force/ui/loginui/loginui");
        mPreLoadList.Add("force/sound/loginbg");

        IResManager.Instance.AddResTask(mPreLoadList, "Event_LoginSceneLoadComplete");
    }

    public void Init()
    {
        LoginController.getInstance().InitUI();
        IHelp.SetSettings();
        SceneBGSoundManager.Instance.SetVolume(0.5f);       
        UnityEngine.Object _clip = IResManager.Instance.GetRes("force/sound/loginbg", "loginbg");
        SceneBGSoundManager.Instance.Play(_clip);
    }

    public void UnLoad()
    {
        // PreLoadRes must have run first, since mPreLoadList is null before it and after each
        // UnLoad.
        IResManager.Instance.UnLoadRes(mPreLoadList);
        mPreLoadList.Clear();
        mPreLoadList = null;
        mResLoaded = false;
    }
}
