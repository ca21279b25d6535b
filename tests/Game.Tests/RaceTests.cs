/*
 * Follows a level from load to the end of a race. It covers saved settings applied on load, the
 * intro and first profile question, the countdown, spline import, laps, the chase camera, speed
 * and loop zones, respawns, and the failure and win screens. Tests step frames and tap GUI objects
 * through the Race helpers. They read state from the Move, MoveBySpline and CartAudio scripts on
 * Wagon and from static Statistics, Hud and CartAnimations. Import builds a standalone
 * ImportSpline on a throwaway mesh, so point ordering is checked without a level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : Race
{
    [Fact]
    public void TheLevelSetsItselfUpFromSavedProgress()
    {
        Statistics.CharacterID = 3;
        Statistics.SFXVolume = 0.6f;
        Statistics.VolumeLevel = 0.3f;
        // Settings are saved before Load so the level reads them during setup.
        Statistics.Save();
        Load("level_02");
        // Loading level_02 gives LevelID 2 and sets nextLevel to level_03.
        Assert.Equal(2, Script<Statistics>("Main Camera").LevelID);
        Assert.Equal("level_03", Statistics.nextLevel);
        var rider = GameObject.Find("crazy_profesor_roller_anim");
        Assert.Equal("character_03", rider.renderer.material.name);
        Assert.Same(GameObject.Find("Wagon").transform, rider.transform.parent);
        Assert.Equal(0.6f, Sounds.Slow.volume);
        // Fail plays at 0.2, checked to four decimals, not at SFXVolume. The camera source takes
        // VolumeLevel and the ambient source takes SFXVolume.
        Assert.Equal(0.2f, Sounds.Fail.volume, 4);
        Assert.Equal(0.3f, GameObject.Find("Main Camera").audio.volume);
        Assert.Equal(0.6f, GameObject.Find("ambient").audio.volume);
    }

    [Fact]
    public void AStoredCharacterOutOfRangeRidesTheFifth()
    {
        // An ID of 9 is past the characters. With the full list the fifth material rides, and with
        // Characters cut to three the third does, so in both cases it is the last one available.
        Statistics.CharacterID = 9;
        Statistics.Save();
        Load("level_01");
        Assert.Equal("character_05", GameObject.Find("crazy_profesor_roller_anim").renderer.material.name);
        Load("level_01", () => Cart.Characters = Cart.Characters.Take(3).ToArray());
        Assert.Equal("character_03", GameObject.Find("crazy_profesor_roller_anim").renderer.material.name);
    }

    [Fact]
    public void TheIntroBlinksUntilATapShowsTheRaceViewAndTheFirstQuestion()
    {
        Load("level_01");
        var alphas = new HashSet<float>();
        float black = 1;
        // For 60 frames, the skip prompt's alpha is collected, the cart must not idle, and the
        // black overlay's alpha must fall on every frame.
        for (int i = 0; i < 60; i++)
        {
            Engine.Step(Frame);
            alphas.Add(GUI.drawn.Single(d => d.text == "TAP THE SCREEN TO SKIP INTRO").alpha);
            Assert.False(CartAnimations.IsIdle());
            float fade = GUI.drawn.Single(d => d.text == "black").alpha;
            Assert.True(fade < black);
            black = fade;
        }
        // The prompt blinks fully on and off: only alphas 0 and 1 occur.
        Assert.Equal(new HashSet<float> { 0, 1 }, alphas);
        Assert.True(GameObject.Find("InGameCamera").camera.enabled);

        // The tap ends the intro, swaps the cameras and shows the first profile question. The cart
        // stays paused and the HUD hidden until that question is answered.
        SkipIntro();
        Assert.False(Cart.IsIntro);
        Assert.True(GameObject.Find("Main Camera").camera.enabled);
        Assert.False(GameObject.Find("InGameCamera").camera.enabled);
        Assert.Equal("How old are you?", GameObject.Find("question_text").guiText.text);
        Assert.True(Cart.IsPaused);
        Assert.False(GameObject.Find("points").guiText.enabled);
        Run(0.5f);
        Tap("answer_1");
        Assert.True(GameObject.Find("points").guiText.enabled);
        Assert.True(GameObject.Find("left").activeSelf);
    }

    [Fact]
    public void WithoutATapTheIntroEndsWithTheCameraClip()
    {
        Load("level_01");
        // Without a tap, the intro is still running at 4.8 s and over by 5.1 s.
        Run(4.8f);
        Assert.True(Cart.IsIntro);
        Run(0.3f);
        Assert.False(Cart.IsIntro);
        Assert.True(GameObject.Find("Main Camera").camera.enabled);
    }

    [Fact]
    public void TheCountdownRunsASecondAStepThenTheRaceStarts()
    {
        Load("level_01");
        SkipIntro();
        Run(0.5f);
        Tap("answer_1");
        var text = GameObject.Find("Countdown").GetComponent<TextMesh>();
        var shown = new List<string> { text.text };
        var times = new List<float> { 0 };
        // Records each change of the countdown text with its time. The start sound must play while
        // 3 shows, and the cart must not race before Go!!!.
        for (float t = 0; t < 4.5f; t += Frame)
        {
            Engine.Step(Frame);
            if (text.text != shown.Last()) { shown.Add(text.text); times.Add(t); }
            if (text.text == "3") Assert.True(Sounds.StartRace.isPlaying);
            if (text.text != "Go!!!") Assert.False(Cart.IsRacing);
        }
        Assert.Equal(new[] { "", "3", "2", "1", "Go!!!" }, shown);
        // From index 2 on, changes are 1 second apart to one decimal place. The gap from the empty
        // text to 3 is not checked.
        for (int i = 2; i < times.Count; i++) Assert.Equal(1f, times[i] - times[i - 1], 1);
        Assert.True(Cart.IsRacing);
        Assert.True(Path.IsRacing);
        Assert.True(Sounds.Slow.isPlaying);
        Assert.True(CartAnimations.IsPlaying("idle_slow"));
    }

    /// <summary>
    /// Builds a GameObject whose mesh holds the given vertices and adds an ImportSpline. After the
    /// caller sets the transform and options, it returns the waypoints, or the rotations when
    /// rotations is true.
    /// </summary>
    static Vector3[] Import(Vector3[] vertices, Action<ImportSpline> set, bool rotations = false)
    {
        var g = new GameObject("spline");
        g.AddComponent<MeshFilter>().mesh = new Mesh { vertices = vertices };
        var spline = g.AddComponent<ImportSpline>();
        set(spline);
        return rotations ? spline.GetRotations() : spline.GetWaypoints();
    }

    /// <summary>
    /// Distinct points along x, so every reordering shows in the result.
    /// </summary>
    static readonly Vector3 A = new Vector3(1, 0, 0), B = new Vector3(2, 0, 0), C = new Vector3(3, 0, 0), D = new Vector3(4, 0, 0);

    [Fact]
    public void ASplineMeshBecomesWorldWaypoints()
    {
        // Vertex (1,0,0) scaled by 2 is (2,0,0). Turned 90° about Y it becomes (0,0,-2), moved by
        // (1,2,3) it is (1,2,1), and YAxisOffset lifts it to (1,2.5,1).
        var moved = Import(new[] { A }, s =>
        {
            s.transform.position = new Vector3(1, 2, 3);
            s.transform.rotation = Quaternion.Euler(0, 90, 0);
            s.transform.localScale = new Vector3(2, 2, 2);
            s.YAxisOffset = 0.5f;
        });
        Assert.Equal(new Vector3(1, 2.5f, 1), moved[0]);
        // StartPoint 2 starts the list at the third vertex, ReverseTrack reverses it, and
        // CloseTrack appends the first point.
        Assert.Equal(new[] { C, D, A, B }, Import(new[] { A, B, C, D }, s => s.StartPoint = 2));
        Assert.Equal(new[] { D, C, B, A }, Import(new[] { A, B, C, D }, s => s.ReverseTrack = true));
        Assert.Equal(new[] { A, B, C, A }, Import(new[] { A, B, C }, s => s.CloseTrack = true));
        // DoubleSpline splits the vertices in half: waypoints come from the first half and
        // rotations from the second. StartPoint, ReverseTrack and CloseTrack act on each half, so
        // StartPoint 1 turns [A, B] into [B, A].
        Assert.Equal(new[] { A, B }, Import(new[] { A, B, C, D }, s => s.DoubleSpline = true));
        Assert.Equal(new[] { C, D }, Import(new[] { A, B, C, D }, s => s.DoubleSpline = true, rotations: true));
        Assert.Equal(new[] { B, A }, Import(new[] { A, B, C, D }, s => { s.DoubleSpline = true; s.StartPoint = 1; }));
        Assert.Equal(new[] { D, C }, Import(new[] { A, B, C, D }, s => { s.DoubleSpline = true; s.ReverseTrack = true; }, rotations: true));
        Assert.Equal(new[] { C, D, C }, Import(new[] { A, B, C, D }, s => { s.DoubleSpline = true; s.CloseTrack = true; }, rotations: true));
    }

    [Fact]
    public void ASplineRefusesAnOddDoubleSplineAndAMissingStartPoint()
    {
        // An odd count with DoubleSpline throws. A StartPoint past the vertices also throws, and
        // leaves StartPoint reset to 0.
        Assert.Throws<Exception>(() => Import(new[] { A, B, C }, s => s.DoubleSpline = true));
        ImportSpline kept = null;
        Assert.Throws<Exception>(() => Import(new[] { A, B }, s => { s.StartPoint = 5; kept = s; }));
        Assert.Equal(0, kept.StartPoint);
    }

    [Fact]
    public void TheCartFollowsTheTrackSpeedsUpAndCountsLaps()
    {
        // A threshold of 1000 keeps questions from interrupting the laps.
        Collectable.ItemsPerQuestion = 1000;
        Load("level_01");
        SkipIntro();
        Run(0.5f);
        Tap("answer_1");
        RunUntil(() => Cart.IsRacing);
        // Speed starts below MaxSpeed and is 10 after 0.55 s of racing.
        Assert.True(Path.ObjectSpeed < Cart.MaxSpeed);
        Run(0.55f);
        Assert.Equal(10f, Path.ObjectSpeed);

        Vector3[] track = Scenes.Track;
        RunUntil(() => Path.CurrentLap == 2);
        Assert.Equal(2, Path.CurrentLap);
        // The wagon rides 0.4 above the path. Without that offset, its position at lap 2 must lie
        // within 1.5 of the first track point.
        Vector3 onPath = GameObject.Find("Wagon").transform.position - new Vector3(0, 0.4f, 0);
        Assert.True(Vector3.Distance(onPath, track[0]) < 1.5f);
        RunUntil(() => Path.CurrentLap == 3);
        Assert.Equal(3, Path.CurrentLap);
    }

    [Fact]
    public void TheChaseCameraFollowsTheCartAndCirclesItAtPause()
    {
        StartRace();
        Run(2);
        Transform camera = GameObject.Find("Main Camera").transform, cart = GameObject.Find("Wagon").transform;
        // While racing, the camera stays within 15 units of the cart and faces it, with a dot
        // product above 0.95.
        Vector3 toCart = cart.position - camera.position;
        Assert.True(toCart.magnitude < 15);
        Assert.True(Vector3.Dot(camera.forward, toCart.normalized) > 0.95f);

        // Pausing pulls cameradistance under 0.1, then the camera circles. Over 1 s it moves more
        // than 0.5, while its distance to the cart holds to one decimal.
        Hud.OnPause();
        RunUntil(() => Path.cameradistance < 0.1f, 10);
        Run(0.2f);
        Vector3 before = camera.position;
        float distance = Vector3.Distance(camera.position, cart.position);
        Run(1);
        Assert.True(Vector3.Distance(before, camera.position) > 0.5f);
        Assert.Equal(distance, Vector3.Distance(camera.position, cart.position), 1);
    }

    [Fact]
    public void AFallTurnsTheCameraUp()
    {
        // NoLoops lets the A lean lead to a respawn. After DeathCameraOffsetTime plus 2 s, the
        // camera's forward y must be more than 0.2 higher.
        StartRace("level_01", NoLoops);
        Transform camera = GameObject.Find("Main Camera").transform;
        float up = camera.forward.y;
        Input.KeyDown(KeyCode.A);
        RunUntil(() => CartAnimations.NeedRespawn, 5);
        Run(Path.DeathCameraOffsetTime + 2);
        Assert.True(camera.forward.y > up + 0.2f);
    }

    [Fact]
    public void ASpeedZoneSetsTheScaledSpeedAndACorrectAnswerRaisesIt()
    {
        Collectable.ItemsPerQuestion = 1000;
        StartRace();
        // The speed zone moves MaxSpeed from 10 to 18, checked to three decimals, and fast idle
        // plays on the next frame.
        RunUntil(() => Cart.MaxSpeed != 10, 5);
        Assert.Equal(18f, Cart.MaxSpeed, 3);
        Engine.Step(Frame);
        Assert.True(CartAnimations.IsPlaying("idle_fast"));

        ShowQuestion.OnShow();
        AnswerRight();
        // A right answer sets SpeedMultiplier to 1, and MaxSpeed then reaches 20.
        Assert.Equal(1f, Cart.SpeedMultiplier, 3);
        RunUntil(() => Cart.MaxSpeed == 20, 10);
        Assert.Equal(20f, Cart.MaxSpeed);
    }

    [Fact]
    public void LoopZonesBlockAndUnblockLeaning()
    {
        Collectable.ItemsPerQuestion = 1000;
        StartRace();
        Transform cart = GameObject.Find("Wagon").transform;
        float ToZone(string name) => Vector3.Distance(cart.position, GameObject.Find(name).transform.position);
        // Holds A, expects no left_out animation, then releases A so later steps start unpressed.
        void LeanIsRefused()
        {
            Program.Command("hold A");
            Assert.False(CartAnimations.IsPlaying("left_out"));
            Program.Command("release A");
        }
        // Once past loop_begin and over 3 from both zones, leaning is refused. It stays refused
        // after a question and after pause and resume.
        RunUntil(() => ToZone("loop_begin") < 0.5f, 5);
        Run(0.3f);
        Assert.True(ToZone("loop_begin") > 3 && ToZone("loop_end") > 3);
        LeanIsRefused();

        ShowQuestion.OnShow();
        AnswerRight();
        LeanIsRefused();
        Tap("pause");
        Run(1.1f);
        Tap("resume");
        Run(1.1f);
        LeanIsRefused();

        // Within 2 of loop_end, leaning works again, and holding it leads to a respawn within 2.5
        // s.
        RunUntil(() => ToZone("loop_end") < 2f, 5);
        Program.Command("hold A");
        Assert.True(CartAnimations.IsPlaying("left_out"));
        RunUntil(() => CartAnimations.NeedRespawn, 2.5f);
        Assert.True(CartAnimations.NeedRespawn);
    }

    [Fact]
    public void SpeedZonesAreIgnoredDuringARespawn()
    {
        StartRace("level_01", NoLoops);
        Input.KeyDown(KeyCode.A);
        RunUntil(() => CartAnimations.NeedRespawn, 5);
        // During the respawn MaxSpeed is 0. A speed zone of 30 placed at the wagon's position must
        // leave it at 0 on the next frame.
        Engine.Step(Frame);
        Assert.Equal(0f, Cart.MaxSpeed);
        Scenes.Zone("speed_zone", "ChangeSpeed", GameObject.Find("Wagon").transform.position).AddComponent<ChangeSpeed>().Speed = 30;
        Engine.Step(Frame);
        Assert.Equal(0f, Cart.MaxSpeed);
    }

    [Fact]
    public void AfterTheLastLapTheCartStopsAndTheFailureIsShown()
    {
        Collectable.ItemsPerQuestion = 1000;
        StartRace();
        // With no questions asked, the race ends at lap 4. Speed falls under 1 and the pause
        // camera is on, and 0.5 s later the failure text and sound follow.
        RunUntil(() => Cart.RaceFinished);
        Assert.True(Cart.RaceFinished);
        Assert.Equal(4, Path.CurrentLap);
        Assert.True(Path.ObjectSpeed < 1);
        Assert.Equal(MoveBySpline.CameraType.Pause, Path.cameraType);
        Run(0.5f);
        Assert.Contains(GUI.drawn, d => d.text == "YOU FAILED!!!");
        Assert.True(Sounds.LevelFail.isPlaying);

        // A centre tap clears the failure text and shows the next profile question.
        Program.Tap(new Vector2(512, 384));
        Assert.DoesNotContain(GUI.drawn, d => d.text == "YOU FAILED!!!");
        Assert.Equal("How often do you ride roller coasters?", GameObject.Find("question_text").guiText.text);
    }

    [Fact]
    public void AWinEndsTheRaceALapLaterAndUnlocksTheNextLevelOnce()
    {
        StartRace();
        int unlocked = Statistics.iLevelsUnlocked;
        // Each question is awaited by the cart pausing, and three right answers make the race
        // successful.
        for (int i = 0; i < 3; i++)
        {
            RunUntil(() => Cart.IsPaused);
            AnswerRight();
        }
        Assert.True(Statistics.IsSuccessful);
        int won = Path.CurrentLap;
        // The race ends exactly one lap after the lap on which it was won.
        RunUntil(() => Cart.RaceFinished);
        Assert.Equal(won + 1, Path.CurrentLap);
        Run(0.5f);
        Assert.Contains(GUI.drawn, d => d.text == "NEXT LEVEL UNLOCKED!!!");
        Assert.True(Sounds.LevelWon.isPlaying);
        // The tap clears the win message, and a second later one more level is unlocked.
        Program.Tap(new Vector2(512, 384));
        Run(1);
        Assert.Equal(unlocked + 1, Statistics.iLevelsUnlocked);

        // One more question follows. Answering it shows three stars and the win text, and next
        // loads level_02 with the new count saved under Levels.
        AnswerRight();
        Run(1.5f);
        Assert.True(GameObject.Find("stars_3").guiTexture.enabled);
        Assert.True(GameObject.Find("won").guiText.enabled);
        Tap("next");
        Assert.Equal("level_02", Application.loadedLevelName);
        Assert.Equal(unlocked + 1, PlayerPrefs.GetInt("Levels"));
    }
}
