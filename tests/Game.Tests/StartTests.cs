/*
 * Checks the start of the game: the splash clip and its timed switch to the main menu, scripted
 * wait and tap commands, and that tap commands act only on what is on screen.
 */
using UnityEngine;
using Xunit;

public class StartTests : Fresh
{
    [Fact]
    public void SplashPlaysItsClipThenLoadsTheMainMenu()
    {
        Load("splash");
        Assert.True(GameObject.Find("splash").animation.IsPlaying("splash"));
        // The main menu must load between 2.9 and 3.1 seconds.
        Run(2.9f);
        Assert.Equal("splash", Application.loadedLevelName);
        Run(0.2f);
        Assert.Equal("main_menu", Application.loadedLevelName);
    }

    [Fact]
    public void TheStartReachesTheMenuAndATapStartsTheCreditsSlide()
    {
        Application.LoadLevel("splash");
        // Step(0) processes the load without advancing time, before the command waits 3.5 s.
        Engine.Step(0);
        Assert.True(Program.Command("wait 3.5"));
        Assert.Equal("main_menu", Application.loadedLevelName);
        Program.Command("tap MainMenuCredits");
        Assert.True(GameObject.Find("/credits").animation.IsPlaying("move"));
        Assert.Equal(-2f, GameObject.Find("/main_menu").animation["move"].speed);
        Assert.True(animationListener.CreditsEnabled);
    }

    [Fact]
    public void TheStartTapsOnlyWhatIsOnTheScreen()
    {
        Load("level_01");
        // Tapping next inside level_01 must leave that level loaded.
        Program.Command("tap next");
        Assert.Equal("level_01", Application.loadedLevelName);
    }
}
