/*
 * Checks the pause panel during a race, the stars panel that ends a race, Statistics saving and
 * loading progress, and a two-run session of the example program in separate processes. Race tests
 * start through helpers inherited from Race, then drive the panels with taps and Run. Panels are
 * judged by the y of the Pause and Stars transforms: 0 is the shown place, 1.3 is where the pause
 * panel returns to, and values in between mean a slide is under way.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : Race
{
    static Transform Pause => GameObject.Find("Pause").transform;
    static Transform Stars => GameObject.Find("Stars").transform;
    /// <summary>
    /// A button or star counts as shown when its GUITexture is enabled.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path).guiTexture.enabled;

    [Fact]
    public void ThePausePanelSlidesInAndResumeSlidesItOut()
    {
        StartRace();
        Tap("pause");
        // Pausing stops the cart at once; the panel is mid-slide after 0.5 s and in place at y 0
        // after 1.1 s.
        Assert.True(Cart.IsPaused);
        Run(0.5f);
        Assert.InRange(Pause.position.y, 0.1f, 1.2f);
        Run(0.6f);
        Assert.Equal(0f, Pause.position.y);

        // Resume does not restart the race at once: the cart stays stopped while the panel slides
        // out and races again once the panel is back at 1.3.
        Tap("resume");
        Assert.False(Cart.IsPaused);
        Assert.False(Cart.IsRacing);
        Run(1.1f);
        Assert.Equal(1.3f, Pause.position.y);
        Assert.True(Cart.IsRacing);
    }

    [Fact]
    public void RestartReloadsTheLevelAndQuitSavesAndLeaves()
    {
        StartRace();
        var wagon = GameObject.Find("Wagon");
        Tap("pause");
        Run(1.1f);
        // Restart reloads the same level, so the old wagon is destroyed (Unity's bool check on it
        // turns false) and a new one exists.
        Tap("/Pause/restart");
        Assert.Equal("level_01", Application.loadedLevelName);
        Assert.False(wagon);
        Assert.NotNull(GameObject.Find("Wagon"));

        Run(0.5f);
        SkipIntro();
        Run(0.5f);
        Tap("answer_1");
        Run(5.2f);
        Tap("pause");
        Run(1.1f);
        // Quit returns to the menu, and the save it makes sets FirstTimeUse to 1.
        Tap("quit");
        Assert.Equal("main_menu", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTimeUse"));
    }

    [Fact]
    public void ThePausePanelTakesNothingWhileTheCartRuns()
    {
        StartRace();
        // Showing the pause panel directly while the cart races leaves its quit button inactive,
        // so both the level and the race go on.
        ShowPause.OnShow();
        Run(1.1f);
        Tap("quit");
        Assert.Equal("level_01", Application.loadedLevelName);
        Assert.True(Cart.IsRacing);
    }

    [Fact]
    public void AfterAFailedRaceTheStarsComeDownWithTheirCount()
    {
        // A very high item count per question is set before the race starts; the test expects the
        // race to end as failed, with one star.
        Collectable.ItemsPerQuestion = 1000;
        StartRace();
        ShowQuestion.OnShow();
        AnswerRight();
        RunUntil(() => Cart.RaceFinished);
        Program.Tap(new Vector2(512, 384));
        AnswerRight();
        Run(0.5f);
        Assert.InRange(Stars.position.y, 0.1f, 1.2f);
        Run(1);
        Assert.Equal(0f, Stars.position.y);
        // A failed race shows only the first star, the failed text and restart, but not next; the
        // tap on the hidden next leaves the level and the Stars panel in place.
        Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Shown("stars_" + i)));
        Assert.True(GameObject.Find("failed").guiText.enabled);
        Assert.False(GameObject.Find("won").guiText.enabled);
        Assert.False(Shown("next"));
        Assert.True(Shown("/Stars/restart"));
        Tap("next");
        Assert.Equal("level_01", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Stars"));
        var wagon = GameObject.Find("Wagon");
        Tap("/Stars/restart");
        Assert.Equal("level_01", Application.loadedLevelName);
        Assert.False(wagon);
    }

    [Fact]
    public void WinningTheLastLevelShowsTheTotal()
    {
        Statistics.ScoreLvl1 = 10;
        Statistics.ScoreLvl2 = 20;
        Statistics.ScoreLvl3 = 30;
        Statistics.Save();
        Load("level_04");
        // 40 points on the last level plus the saved 10, 20 and 30 give the total of 100 in the
        // won text; there is no next level, so nextLevel is empty.
        Script<Statistics>("Main Camera").AddPoints(40);
        Statistics.IsSuccessful = true;
        ShowStars.OnShow();
        Run(1.1f);
        Assert.Equal("Congratulation you finished the game!!!\nYour Total Score: 100", GameObject.Find("won").guiText.text);
        Assert.False(Shown("next"));
        Assert.Equal("", Statistics.nextLevel);
    }

    [Theory]
    [InlineData("next", "level_02")]
    [InlineData("menu", "main_menu")]
    [InlineData("register", "priv_poly")]
    public void TheStarsButtonsSaveAndLeave(string button, string level)
    {
        // Tapping restart while still in level_01 is checked first; then each row's button loads
        // its scene, and the level 1 score is saved as 25.
        StartWithItems();
        Script<Statistics>("Main Camera").AddPoints(25);
        Statistics.IsSuccessful = true;
        ShowStars.OnShow();
        Run(1.1f);
        Tap("/Stars/restart");
        Assert.Equal("level_01", Application.loadedLevelName);
        Tap(button);
        Assert.Equal(level, Application.loadedLevelName);
        Assert.Equal(25, PlayerPrefs.GetInt("ScoreLevel1"));
    }

    [Fact]
    public void SaveKeepsTheBestScoreOfEachLevelAndTheirTotal()
    {
        Load("level_01");
        var statistics = Script<Statistics>("Main Camera");
        Statistics.ScoreLvl2 = 5;
        // The second save, with a lower 20, keeps the best score of 30 for level 1, and the total
        // is 30 plus level 2's 5, giving 35.
        statistics.Points = 30;
        Statistics.Save();
        statistics.Points = 20;
        Statistics.Save();
        Assert.Equal(30, Statistics.ScoreLvl1);
        Assert.Equal(35, Statistics.Score);
        Assert.Equal(35, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void LoadGivesDefaultsOnFirstUseAndTheSavedValuesAfter()
    {
        // With empty PlayerPrefs, Load marks first use and fills in defaults. After a Save,
        // changes made in memory and a PlayerPrefs reload, Load brings the saved values back.
        Statistics.Load();
        Assert.True(Statistics.FirstUse);
        Assert.Equal(1, Statistics.iLevelsUnlocked);
        Assert.Equal("button", Statistics.ControlMethod);
        Assert.Equal(0.5f, Statistics.VolumeLevel);
        Assert.Equal(0.5f, Statistics.SFXVolume);

        Statistics.ControlMethod = "device";
        Statistics.SFXVolume = 0.2f;
        Statistics.iLevelsUnlocked = 3;
        Statistics.Save();
        Statistics.ControlMethod = "button";
        Statistics.SFXVolume = 1;
        Statistics.iLevelsUnlocked = 1;
        PlayerPrefs.Reload();
        Statistics.Load();
        Assert.False(Statistics.FirstUse);
        Assert.Equal("device", Statistics.ControlMethod);
        Assert.Equal(0.2f, Statistics.SFXVolume);
        Assert.Equal(3, Statistics.iLevelsUnlocked);
    }

    [Fact]
    public void ResetClearsProgressButKeepsTheAddressAndVolumes()
    {
        Statistics.ScoreLvl3 = 40;
        Statistics.iLevelsUnlocked = 3;
        Statistics.PlayerName = "Al";
        Statistics.email = "al@mail.example";
        Statistics.VolumeLevel = 0.2f;
        Statistics.Character = "rudy";
        Statistics.CharacterID = 3;
        Statistics.Save();
        // Reset clears the scores, unlocked levels, name and character to their starting values,
        // keeps the address and volume, and sets Reseted.
        Statistics.Reset();
        Assert.Equal(0, Statistics.ScoreLvl3);
        Assert.Equal(1, Statistics.iLevelsUnlocked);
        Assert.Equal("", Statistics.PlayerName);
        Assert.Equal("al@mail.example", Statistics.email);
        Assert.Equal(0.2f, Statistics.VolumeLevel);
        Assert.Equal("ruda", Statistics.Character);
        Assert.Equal(1, Statistics.CharacterID);
        Assert.True(Statistics.Reseted);
    }

    /// <summary>
    /// Runs the built example with dotnet in the given folder, writes the commands one per line
    /// followed by quit, closes input so the program reaches its end, and returns everything it
    /// printed.
    /// </summary>
    static string RunExample(string folder, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", System.IO.Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var run = Process.Start(start);
        run.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
        run.StandardInput.Close();
        // Output is read to the end before WaitForExit, so a full output pipe cannot block the
        // child while the test waits on it.
        string output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        return output;
    }

    [Fact]
    public void ASecondRunOfTheStartFindsTheSavedProgress()
    {
        // A fresh temporary folder holds the first run's playerprefs.txt, so the second run can
        // read the saved progress.
        string folder = Directory.CreateTempSubdirectory().FullName;
        var clock = Stopwatch.StartNew();
        string first = RunExample(folder, "wait 3.5", "tap MainMenuNewGame", "wait 1", "tap /new_game/text_field", "type Alice",
            "tap newGameOK", "wait 1", "tap pickCharacter03", "tap pickCharacterOk", "wait 1", "tap /newsletter_confirm/text_field/text_field",
            "type alice@mail.example", "tap newsletterOk", "wait 1", "tap pickLevelOk", "wait 2");
        // The first run's waits total 9.5 s, and it must take over 8.5 s, so the waits are
        // expected to pass in real time.
        Assert.True(clock.Elapsed.TotalSeconds > 8.5);
        Assert.True(File.Exists(System.IO.Path.Combine(folder, "playerprefs.txt")));
        // The subscription line must appear at an index of zero or more, which fails when it is
        // missing (-1), and no later than the level-load line.
        Assert.InRange(first.IndexOf("subscribed alice@mail.example"), 0, first.IndexOf("Level loaded: level_01"));
        string second = RunExample(folder, "wait 3.5", "tap MainMenuContinue");
        // After Continue, the second run prints the saved character on a line of its own.
        Assert.Contains("rudy", second.Split('\n').Select(l => l.Trim()));
        Directory.Delete(folder, true);
    }
}
