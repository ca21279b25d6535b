/*
 * Drives the main menu scene with simulated taps and timed engine steps, then checks the panels'
 * slide clips, the highlight ring, the menu sounds, the volume meters and the progress that
 * Statistics reads from or writes to PlayerPrefs. The Fresh constructor has already cleared the
 * engine and restored the game's static fields, so each test can seed PlayerPrefs or Statistics
 * before calling Load. Load steps one zero-length frame and one frame of 1/30 s, so the scene is
 * awake before the first tap. Run advances simulated time, which tests use to let a slide finish
 * before the next tap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Fresh
{
    /// <summary>
    /// The leading slash makes GameObject.Find match only a root object, so the panel is found even
    /// if a child elsewhere has the same name.
    /// </summary>
    static Animation Panel(string name) => GameObject.Find("/" + name).animation;

    /// <summary>
    /// Converts a world point through the main camera so the tap takes the same screen-point path
    /// as a tap on a named object.
    /// </summary>
    static void TapWorld(Vector3 point) => Program.Tap(Camera.main.WorldToScreenPoint(point));

    /// <summary>Taps a meter's collider at a fraction of its width from the left.</summary>
    static void TapMeter(string collider, float fraction)
    {
        Bounds b = GameObject.Find(collider).collider.bounds;
        // The tap lands on the collider's near face (min z) at mid-height; for example, fraction
        // 0.25 on bounds spanning x = 2 to x = 6 taps x = 3.
        TapWorld(new Vector3(b.min.x + fraction * b.size.x, b.center.y, b.min.z));
    }

    [Fact]
    public void ATapRunsTheButtonAndMovesTheRingOntoItWithItsSound()
    {
        Load("main_menu");
        var ring = GameObject.Find("button_active").transform;
        var credits = GameObject.Find("MainMenuCredits").transform;
        Tap("MainMenuCredits");
        Assert.True(Panel("credits").IsPlaying("move"));
        // The ring is reparented to the tapped button and placed 0.1 further along negative z than
        // the button.
        Assert.Same(credits, ring.parent);
        Assert.Equal(credits.position + new Vector3(0, 0, -0.1f), ring.position);
        Assert.True(MenuAudio.Click.isPlaying);
        Assert.False(MenuAudio.Back.isPlaying);

        // Waiting 1.2 s lets the credits slide finish, so the back button is expected to respond.
        Run(1.2f);
        Tap("CreditsBack");
        Assert.True(MenuAudio.Back.isPlaying);
    }

    [Fact]
    public void ALockedButtonOrATapOnNothingDoesNothing()
    {
        Load("main_menu");
        var ring = GameObject.Find("button_active").transform;
        // Screen point (5, 5) is expected to hit no button, so the ring stays unparented and
        // neither the click sound nor the select sound plays.
        Program.Tap(new Vector2(5, 5));
        Assert.Null(ring.parent);
        Assert.False(MenuAudio.Click.isPlaying || MenuAudio.Select.isPlaying);

        // A locked button plays only the select sound, without sliding its panel or moving the
        // ring.
        Script<MainMenuExtras>("MainMenuExtras").Locked = true;
        Tap("MainMenuExtras");
        Assert.False(Panel("extras").isPlaying);
        Assert.Null(ring.parent);
        Assert.True(MenuAudio.Select.isPlaying);
        Assert.False(MenuAudio.Click.isPlaying);
    }

    [Fact]
    public void AfterContinueTheFirstLevelButtonIsMarked()
    {
        Load("main_menu");
        Tap("MainMenuContinue");
        Assert.False(pickLevel01.show);
        Assert.Same(GameObject.Find("pickLevel01").transform, GameObject.Find("button_active").transform.parent);
    }

    [Fact]
    public void NewGameWithSavedProgressShowsTheInfoPanel()
    {
        // Saving before the scene loads leaves progress in PlayerPrefs, so New Game opens the info
        // panel instead of the name panel.
        Statistics.Save();
        Load("main_menu");
        Tap("MainMenuNewGame");
        var menu = Panel("main_menu");
        Assert.True(menu.IsPlaying("move"));
        // The menu clip plays backwards at -1.5, and a time above 0.8 right after the tap shows it
        // started near the end of the clip rather than at zero.
        Assert.Equal(-1.5f, menu["move"].speed);
        Assert.True(menu["move"].time > 0.8f);
        Assert.True(Panel("new_game_info").IsPlaying("move"));
        Assert.False(Panel("new_game").isPlaying);
    }

    [Fact]
    public void NewGameOnFirstUseResetsProgressAndKeepsTheLastName()
    {
        // The menu picks these values up when it loads, as the first assertion shows. On first
        // use, New Game clears the scores and resets the character to the first one, but it keeps
        // the saved name in the text field.
        PlayerPrefs.SetString("PlayerName", "Bob");
        PlayerPrefs.SetInt("ScoreLevel1", 50);
        PlayerPrefs.SetInt("CharacterID", 4);
        Load("main_menu");
        Assert.Equal(50, Statistics.ScoreLvl1);
        Tap("MainMenuNewGame");
        Assert.Equal("Bob", newGameGui.text);
        Assert.Equal(0, Statistics.ScoreLvl1);
        Assert.Equal("ruda", Statistics.Character);
        Assert.Equal(1, Statistics.CharacterID);
        Assert.False(Statistics.FirstUse);
        Assert.True(Panel("new_game").IsPlaying("move"));
        Assert.False(Panel("new_game_info").isPlaying);
    }

    [Fact]
    public void ContinueSlidesToLevelsAndReloadsSavedProgress()
    {
        Statistics.ScoreLvl2 = 40;
        Statistics.Character = "rudy";
        Statistics.Save();
        Load("main_menu");
        // Wiping the in-memory values after the scene loads means the values restored by Continue
        // can only come from PlayerPrefs.
        Statistics.ScoreLvl2 = 0;
        Statistics.Character = null;
        Tap("MainMenuContinue");
        Assert.True(Panel("pick_level").IsPlaying("move"));
        Assert.True(MainMenuContinue.mContinue);
        Assert.Equal(40, Statistics.ScoreLvl2);
        Assert.Equal("rudy", Statistics.Character);
    }

    [Theory]
    [InlineData("device", true)]
    [InlineData("button", false)]
    public void OptionsLightTheSavedControlMethod(string method, bool device)
    {
        // The saved control method decides which of the two option lights is rendered; each
        // InlineData row checks one method.
        Statistics.ControlMethod = method;
        Statistics.Save();
        Load("main_menu");
        Tap("MainMenuOptions");
        Assert.True(Panel("options").IsPlaying("move"));
        Assert.Equal(device, GameObject.Find("/options/device_on").renderer.enabled);
        Assert.Equal(!device, GameObject.Find("/options/button_on").renderer.enabled);
    }

    [Fact]
    public void TheMetersFollowTapsAndSnapToSilenceAtTheFarEnd()
    {
        Load("main_menu");
        // A tap a quarter of the way along the music meter sets the music volume to about 0.25,
        // and the camera's audio source follows it.
        TapMeter("music_collider", 0.25f);
        Assert.Equal(0.25f, Statistics.VolumeLevel, 2);
        Assert.Equal(0.25f, Camera.main.audio.volume, 2);
        var meter = GameObject.Find("music_meter").GetComponent<MeshFilter>().mesh;
        // The meter is redrawn by moving uv[1].x; at volume 0.25 the expected value is 0.44 + 0.25
        // × 0.25 = 0.5025.
        Assert.Equal(0.44f + 0.25f * Statistics.VolumeLevel, meter.uv[1].x, 3);

        TapMeter("sfx_collider", 0.3f);
        Assert.Equal(0.3f, Statistics.SFXVolume, 2);
        Assert.Equal(Statistics.SFXVolume, MenuAudio.Click.volume);
        Assert.Equal(Statistics.SFXVolume, MenuAudio.Select.volume);

        // A tap at 5% of the width snaps the effects volume to exactly zero rather than 0.05, and
        // the shared menu sounds follow.
        TapMeter("sfx_collider", 0.05f);
        Assert.Equal(0f, Statistics.SFXVolume);
        Assert.Equal(0f, MenuAudio.Appears.volume);
    }

    [Fact]
    public void ExtrasSlideThereAndBackAndOpenTheirLinks()
    {
        Load("main_menu");
        Tap("MainMenuExtras");
        Assert.True(Panel("extras").IsPlaying("move"));
        // One second lets the extras slide finish; ExtrasBack then plays the same clip backwards
        // at speed -1 while the main menu slides back in.
        Run(1);
        Tap("ExtrasBack");
        Assert.Equal(-1f, Panel("extras")["move"].speed);
        Assert.True(Panel("extras").IsPlaying("move"));
        Assert.True(Panel("main_menu").IsPlaying("move"));

        // Opened links are recorded in Application.OpenedUrls, and the share link is expected to
        // be fully URL-encoded, with no raw spaces.
        Tap("ExtrasLink");
        Assert.StartsWith("https://www.contact.example/servlet/ContactView?", Application.OpenedUrls.Last());
        Tap("twitterShare");
        string tweet = Application.OpenedUrls.Last();
        Assert.StartsWith("https://twitter.com/intent/tweet?text=Hey+I%60ve+just+play+that+game", tweet);
        Assert.EndsWith("&url=http%3A%2F%2Fwww.coastergame.example%2F", tweet);
        Assert.DoesNotContain(" ", tweet);
    }

    [Fact]
    public void CreditsScrollLoopAndFadeWhileOpen()
    {
        Load("main_menu");
        var list = GameObject.Find("credits_list").transform;
        Vector3 start = list.position;
        Tap("MainMenuCredits");
        // One frame after the tap the list has not moved yet; after a second it climbs on each
        // frame.
        Engine.Step(Frame);
        Assert.Equal(start, list.position);

        Run(1);
        float y = list.position.y;
        Engine.Step(Frame);
        Assert.True(list.position.y > y);

        // Placed at y 9.35, the list wraps to -1.4 on the next frame, which is how the credits
        // loop.
        list.position = new Vector3(start.x, 9.35f, start.z);
        Engine.Step(Frame);
        Assert.Equal(-1.4f, list.position.y, 3);

        // At y 0.5 the first entry is partly faded and the second is more opaque, so entries fade
        // as they rise.
        list.position = new Vector3(start.x, 0.5f, start.z);
        Engine.Step(Frame);
        float top = list.GetChild(0).renderer.material.color.a;
        Assert.InRange(top, 0.01f, 0.99f);
        Assert.True(list.GetChild(1).renderer.material.color.a > top);

        // Back restores the start position at once, clears CreditsEnabled and plays the credits
        // clip backwards at -1.5; the extra second confirms the list no longer moves.
        Tap("CreditsBack");
        Assert.Equal(start, list.position);
        Assert.False(animationListener.CreditsEnabled);
        Assert.Equal(-1.5f, Panel("credits")["move"].speed);
        Assert.True(Panel("main_menu").IsPlaying("move"));
        Run(1);
        Assert.Equal(start, list.position);
    }

    [Fact]
    public void TutorialSlidesInAfterTheMenu()
    {
        Load("main_menu");
        Tap("MainMenuTutorial");
        // Tutorial plays the menu clip backwards at -2 while the tutorial panel slides in.
        Assert.Equal(-2f, Panel("main_menu")["move"].speed);
        Assert.True(Panel("tutorial").IsPlaying("move"));
    }

    [Fact]
    public void MenuSoundsShareOneVolumeAndTheBackSoundCutsTheClick()
    {
        Load("main_menu");
        // SetVolume is expected to reach all four menu audio sources, and PlayBackSound stops a
        // playing click before it starts the back sound.
        MenuAudio.SetVolume(0.4f);
        foreach (var source in new[] { "Menu_Appear", "Menu_Click", "Menu_Back", "Menu_Select" })
            Assert.Equal(0.4f, GameObject.Find(source).audio.volume);
        MenuAudio.Click.Play();
        MenuAudio.PlayBackSound();
        Assert.False(MenuAudio.Click.isPlaying);
        Assert.True(MenuAudio.Back.isPlaying);
    }

    [Fact]
    public void ASlideIsRefusedWhileAPanelIsPastHalfASecondIntoItsClip()
    {
        Load("main_menu");
        // Options starts a slide and an immediate Extras tap is ignored; after 0.4 s of running,
        // the same tap starts the extras slide.
        Tap("MainMenuOptions");
        Tap("MainMenuExtras");
        Assert.False(Panel("extras").isPlaying);
        Run(0.4f);
        Tap("MainMenuExtras");
        Assert.True(Panel("extras").IsPlaying("move"));
    }
}
