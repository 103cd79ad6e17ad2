/*
 * Boot and login tests. The host is built with false, so each test starts in the Login scene, and
 * Enter() then leads to Main. The second test restarts the boot by stopping and adding a new
 * CSharpRoot. It then waits for Login and expects the resource manager's progress to be full.
 */
using UnityEngine;
using Xunit;

/// <summary>The start: the host's boot reaches the login screen, which enters the main city with the player's data.</summary>
public class StartTests : GameHost
{
    public StartTests() : base(false)
    {
    }

    [Fact]
    public void BootShowsLoginThenEnteringShowsThePlayerInTheMainCity()
    {
        Assert.Equal("Login", Application.loadedLevelName);
        Assert.Null(View("uimaincity"));

        Enter();

        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal(IHelp.GetNumFormat(Role.GetCoin()), Text("uimaincity", "content/CT/content/golditems/txt"));
        Assert.Equal(IHelp.GetNumFormat(Role.GetGold()), Text("uimaincity", "content/CT/content/diamondsitems/txt"));
    }

    [Fact]
    public void LoginComesBackOnlyOnceItsViewsAreLoadedAgain()
    {
        Enter();
        Stop();
        new GameObject("CSharpRoot").AddComponent<CSharpRoot>();
        RunUntil(() => Application.loadedLevelName == "Login");

        Assert.Equal(1f, IResManager.Instance.GetProgress());
    }
}
