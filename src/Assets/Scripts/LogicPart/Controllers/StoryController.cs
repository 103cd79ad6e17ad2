/*
 * Keeps one lazily created controller for the popup story window. Callers set the story with
 * SetStoryId before InitUI, which builds a UIStory once.
 */
using UnityEngine;

/// <summary>The story dialogue (UIStory): the story to show, and the callback when it closes.</summary>
public class StoryController : IController
{
    static StoryController _self = null;
    private int mStoryId;

    public static StoryController getInstance()
    {
        if (_self == null)
        {
            _self = new StoryController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/storyui/storyui";
    }

    public void SetStoryId(int id, VoidDelegate callBack)
    {
        mStoryId = id;
        // The callback becomes the controller's close callback rather than a field, so it is
        // registered together with the id.
        SetCloseCallBack(callBack);
    }

    public int GetStoryId()
    {
        return mStoryId;
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIStory());
    }
}
