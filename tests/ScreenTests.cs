using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Screens opened through their controllers on the engine stand-in, and tapped.</summary>
public class ScreenTests : GameHost
{
    [Fact]
    public void TheStoryShowsItsLinesInTurnAndCallsBackWhenItCloses()
    {
        int calls = 0;
        StoryController.getInstance().SetStoryId(101000, () => calls++);
        StoryController.getInstance().InitUI();
        Run(1f);
        Assert.Equal("魔王", Text("storyui", "content/CB/content/Name"));
        Tap("storyui", "content/CB/content/Next");
        Assert.Equal("哈哈哈,你终于来了!", Text("storyui", "content/CB/content/Label"));
        Tap("storyui", "content/CB/content/Next");
        Assert.Equal("勇者", Text("storyui", "content/CB/content/Name"));
        Run(2f);
        Tap("storyui", "content/CB/content/Next");
        Run(1f);
        Assert.Null(View("storyui"));
        Assert.Equal(1, calls);
    }
}
