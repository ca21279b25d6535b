/*
 * Covers the steps after New Game: typing and confirming a name, choosing a character, answering
 * the newsletter prompt, and picking and loading a level. Text is entered by tapping a field and
 * sending a "type" command through Program.Command. The newsletter tests set HttpClient's default
 * proxy to a local NewsletterServer, so the address the game sends shows up in its Received
 * collection. Fresh restores static fields before each test, so values such as
 * Statistics.iLevelsUnlocked can be set after Load to force a case.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Servers;
using UnityEngine;
using Xunit;

public class NewGameTests : Fresh
{
    static Animation Panel(string name) => GameObject.Find("/" + name).animation;
    /// <summary>
    /// Puffs are matched by tag and clone name, so only spawned puff instances are counted.
    /// </summary>
    static GameObject[] Puffs => GameObject.FindGameObjectsWithTag("prefabInstance").Where(g => g.name == "puff(Clone)").ToArray();

    [Fact]
    public void TheNameIsTypedChecksAndStored()
    {
        Load("main_menu");
        Tap("/new_game/text_field");
        // Twenty-two letters are typed but the field keeps eighteen, so the name is cut at that
        // length.
        Program.Command("type ABCDEFGHIJKLMNOPQRSTUV");
        Assert.Equal("ABCDEFGHIJKLMNOPQR", newGameGui.text);

        // An empty name enables the OK button's first child as a warning and does not open
        // character selection.
        newGameGui.text = "";
        Tap("newGameOK");
        Assert.True(GameObject.Find("newGameOK").transform.GetChild(0).renderer.enabled);
        Assert.False(Panel("pick_character").isPlaying);

        // A valid name is stored, and character 1 is chosen and placed at the Characters anchor.
        newGameGui.text = "Alice";
        Tap("newGameOK");
        Assert.False(GameObject.Find("newGameOK").transform.GetChild(0).renderer.enabled);
        Assert.Equal("Alice", Statistics.PlayerName);
        Assert.Equal("ruda", Statistics.Character);
        Assert.Equal(1, Statistics.CharacterID);
        Assert.True(Panel("pick_character").IsPlaying("move"));
        Assert.Equal(GameObject.Find("/Characters").transform.position, GameObject.Find("/Characters/character_01").transform.position);
    }

    [Fact]
    public void TheLevelLabelsShowTheScores()
    {
        // Scores are written before the scene loads; labels drawn through GUI are collected in
        // GUI.drawn and checked by their text.
        PlayerPrefs.SetInt("ScoreLevel1", 80);
        PlayerPrefs.SetInt("ScoreLevel2", 70);
        PlayerPrefs.SetInt("Score", 150);
        Load("main_menu");
        Tap("pickLevel02");
        string[] labels = GUI.drawn.Select(d => d.text).ToArray();
        Assert.Contains("Level points: 70", labels);
        Assert.Contains("All points: 150", labels);
        Tap("MainMenuContinue");
        Assert.Contains("Level points: 80", GUI.drawn.Select(d => d.text));
    }

    [Fact]
    public void ACharacterIsShownStoredAndSaved()
    {
        Load("main_menu");
        // Picking character 3 moves it to the anchor, parks the other four at (-100, -100, 0) and
        // spawns three puffs; picking the same character again spawns none.
        Tap("pickCharacter03");
        Vector3 shown = GameObject.Find("/Characters").transform.position;
        Assert.Equal(shown, GameObject.Find("/Characters/character_03").transform.position);
        foreach (var other in new[] { 1, 2, 4, 5 })
            Assert.Equal(new Vector3(-100, -100, 0), GameObject.Find("/Characters/character_0" + other).transform.position);
        Assert.Equal("rudy", Statistics.Character);
        Assert.Equal(3, Statistics.CharacterID);
        Assert.Equal(3, Puffs.Length);

        Tap("pickCharacter03");
        Assert.Equal(3, Puffs.Length);

        // Back removes the puffs and slides the name panel back in.
        Tap("pickCharacterBack");
        Assert.True(Panel("new_game").IsPlaying("move"));
        Assert.Empty(Puffs);

        Run(1);
        Tap("pickCharacterOk");
        Assert.True(Panel("newsletter_confirm").IsPlaying("Take 001"));
        // Zeroing the ID and then loading proves that the OK tap saved the choice to PlayerPrefs.
        Statistics.CharacterID = 0;
        Statistics.Load();
        Assert.Equal(3, Statistics.CharacterID);
    }

    [Fact]
    public void TheNewsletterTakesAValidAddressToTheService()
    {
        using var service = new NewsletterServer();
        // Routing HttpClient through the local server's proxy lets the test see the request the
        // game sends.
        HttpClient.DefaultProxy = new WebProxy(service.Address);
        Load("main_menu");
        Tap("/newsletter_confirm/text_field/text_field");
        Program.Command("type not-an-address");
        Tap("newsletterOk");
        // An invalid address sets the info text to a prompt and leaves the level panel still.
        Assert.Equal("Please type valid e-mail address", Script<newsletterOk>("newsletterOk").infoText.text);
        Assert.False(Panel("pick_level").isPlaying);

        newsletterOk.text = "alice@mail.example";
        Tap("newsletterOk");
        Assert.True(Panel("pick_level").IsPlaying("move"));
        Assert.Equal("alice@mail.example", Statistics.email);
        Assert.Equal("alice@mail.example", PlayerPrefs.GetString("email"));
        // The request may arrive after the tap, so the test polls up to 200 times, sleeping 10 ms
        // and stepping a frame each time (about 2 s at most). It then expects exactly one URL and
        // address pair.
        for (int i = 0; i < 200 && service.Received.IsEmpty; i++) { System.Threading.Thread.Sleep(10); Engine.Step(Frame); }
        Assert.Equal(("http://newsletter.example/data", "alice@mail.example"), Assert.Single(service.Received));
    }

    [Fact]
    public void NoSkipsTheNewsletter()
    {
        using var service = new NewsletterServer();
        HttpClient.DefaultProxy = new WebProxy(service.Address);
        Load("main_menu");
        Tap("newsletterNo");
        Assert.True(Panel("pick_level").IsPlaying("move"));
        // Half a second gives any request time to arrive; none should, and the stored address
        // stays empty.
        Run(0.5f);
        Assert.Empty(service.Received);
        Assert.Equal("", Statistics.email);
    }

    [Fact]
    public void ALevelIsChosenOnlyWhenUnlocked()
    {
        Load("main_menu");
        // With one level unlocked, tapping level 3 records the click and lights its marker but
        // keeps level_01 as the choice; with three unlocked, the same tap chooses level_03.
        Statistics.iLevelsUnlocked = 1;
        Tap("pickLevel03");
        Assert.Equal(3, pickLevelOk.clickedLevelHelper);
        Assert.Equal("level_01", pickLevelOk.mLevel);
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(1, 4).Select(i => GameObject.Find("level_0" + i + "_on").renderer.enabled));

        Statistics.iLevelsUnlocked = 3;
        Tap("pickLevel03");
        Assert.Equal("level_03", pickLevelOk.mLevel);
    }

    [Fact]
    public void BackReturnsToWhereTheLevelsCameFrom()
    {
        Load("main_menu");
        Tap("MainMenuContinue");
        Run(1);
        // Reached from Continue, back plays the level panel backwards at -2.5 and returns to the
        // menu; reached from the newsletter, back replays the newsletter clip.
        Tap("pickLevelBack");
        Assert.Equal(-2.5f, Panel("pick_level")["move"].speed);
        Assert.True(Panel("main_menu").IsPlaying("move"));

        Run(1);
        Tap("newsletterNo");
        Run(1);
        Tap("pickLevelBack");
        Assert.True(Panel("newsletter_confirm").IsPlaying("Take 001"));
    }

    [Fact]
    public void OkLoadsTheChosenLevelOnceTheLoadingScreenIsIn()
    {
        Load("main_menu");
        Statistics.iLevelsUnlocked = 3;
        Tap("pickLevel03");
        // OK first slides the loading screen in while the menu stays loaded; one second later the
        // chosen level is loaded, and the camera's Statistics reports level 3.
        Tap("pickLevelOk");
        Assert.True(Panel("loading_screen").IsPlaying("move"));
        Assert.Equal("main_menu", Application.loadedLevelName);
        Run(1);
        Assert.Equal("level_03", Application.loadedLevelName);
        Assert.Equal(3, Script<Statistics>("Main Camera").LevelID);
    }

    [Fact]
    public void ALockedOkDoesNothing()
    {
        Load("main_menu");
        // A locked OK starts neither the loading screen nor a scene change, even after 1.5 s.
        Script<pickLevelOk>("pickLevelOk").Locked = true;
        Tap("pickLevelOk");
        Run(1.5f);
        Assert.False(Panel("loading_screen").isPlaying);
        Assert.Equal("main_menu", Application.loadedLevelName);
    }
}
