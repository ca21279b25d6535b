/*
 * Drives a started race through touches, keys, tilt and tap commands, and checks what InputHud
 * reports (held, pressed and released) and how the cart answers with animations, sounds, respawn
 * and speed. Touches set through Input count only after Engine.Step runs a frame, while results
 * are asserted straight after Program.Command and Program.Tap with no step between. Two tests set
 * static game values before the race starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlTests : Race
{
    /// <summary>
    /// The GUITexture rect is the transform position as a fraction of the screen plus the pixel
    /// inset, so this is the button's middle in screen pixels.
    /// </summary>
    static Vector2 Centre(string button) => GameObject.Find(button).guiTexture.GetScreenRect().center;

    static void Step() => Engine.Step(Frame);

    [Fact]
    public void AHeldTouchInAButtonsWiderAreaSteers()
    {
        StartRace();
        // 55 pixels right of the centre still steers left, yet the touch 65 pixels right further
        // down steers neither way, so the wider area ends between those offsets.
        Input.TouchDown(Centre("left") + new Vector2(55, 0));
        Step();
        Assert.True(InputHud.GetLeftDown());
        // The Down state lasts only the first frame of a hold; on the second frame only the held
        // state remains.
        Step();
        Assert.False(InputHud.GetLeftDown());
        Assert.True(InputHud.GetLeft());
        Input.TouchUp();
        Step();
        Assert.True(InputHud.GetLeftUp());
        Assert.False(InputHud.GetLeft());

        Input.TouchDown(Centre("left") + new Vector2(65, 0));
        Step();
        Assert.False(InputHud.GetLeft() || InputHud.GetRight());
        Input.TouchUp();
        Step();

        Program.Tap(Centre("jump"));
        Assert.True(CartAnimations.IsPlaying("jump"));
    }

    [Fact]
    public void TiltSteersAndTwoFingersJumpWithDeviceControl()
    {
        // Saved before the race starts, so the race comes up with device control and the on-screen
        // left button inactive.
        Statistics.ControlMethod = "device";
        Statistics.Save();
        StartRace();
        Assert.False(GameObject.Find("Hud").transform.FindChild("left").gameObject.activeSelf);
        Program.Command("tilt -0.3");
        Assert.True(InputHud.GetLeft());
        Program.Command("tilt 0.3");
        Assert.True(InputHud.GetRight());
        Program.Command("tilt 0");
        Input.TouchDown(new Vector2(300, 300));
        Input.TouchDown(new Vector2(600, 300));
        Step();
        Assert.True(CartAnimations.IsPlaying("jump"));
    }

    [Fact]
    public void KeysSteerAndJump()
    {
        StartRace();
        Program.Command("hold A");
        Assert.True(CartAnimations.IsPlaying("left_out"));
        Program.Command("release A");
        Program.Command("wait 0.5");
        Program.Command("hold D");
        Assert.True(CartAnimations.IsPlaying("right_out"));
        Program.Command("hold W");
        Assert.True(CartAnimations.IsPlaying("jump"));
    }

    [Fact]
    public void ThePauseButtonPausesAndNoInputIsTakenWhilePaused()
    {
        StartRace();
        Vector2 left = Centre("left");
        Program.Tap(Centre("pause"));
        Assert.True(ShowPause.IsPause);
        Assert.True(Cart.IsPaused);
        Input.TouchDown(left);
        Step();
        Assert.False(InputHud.GetLeft());
        Assert.False(CartAnimations.IsPlaying("left_out"));
    }

    [Fact]
    public void TheDrawnJumpButtonJumpsOnceButtonsAreDrawn()
    {
        StartRace();
        new GameObject("controls").AddComponent<ControlsForm>();
        Program.Tap(new Vector2(512, 50));
        Assert.False(CartAnimations.IsPlaying("jump"));
        ControlsForm.DrawButtons();
        Program.Tap(new Vector2(512, 50));
        Assert.True(CartAnimations.IsPlaying("jump"));
    }

    [Fact]
    public void ALeanGoesOutHoldsAndComesBackAndARememberedPressFollows()
    {
        StartRace();
        Input.KeyDown(KeyCode.A);
        Step();
        Assert.True(CartAnimations.IsPlaying("left_out"));
        Run(0.5f);
        Assert.True(CartAnimations.IsPlaying("left_idle"));
        // D pressed while still leaning left starts no right lean at once; after A is released and
        // the lean comes back, the cart leans right within 0.4 s, so the press was kept.
        Input.KeyDown(KeyCode.D);
        Step();
        Assert.False(CartAnimations.IsPlaying("right_out"));
        Input.KeyUp(KeyCode.A);
        Step();
        Assert.True(CartAnimations.IsPlaying("left_in"));
        Run(0.4f);
        Assert.True(CartAnimations.IsPlaying("right_out") || CartAnimations.IsPlaying("right_idle"));
    }

    [Fact]
    public void LeaningTooLongThrowsTheCartOffAndAJumpResetsTheCount()
    {
        Collectable.ItemsPerQuestion = 1000;
        StartRace("level_01", NoLoops);
        Input.KeyDown(KeyCode.A);
        // 1.5 s of lean before the jump and 1.5 s after it leave the cart on the track, while a
        // further 1.5 s throws it off, so the jump restarted the lean count.
        Run(1.5f);
        Program.Command("hold W");
        Assert.True(CartAnimations.IsPlaying("jump"));
        Assert.True(Sounds.Side.isPlaying);
        Run(1.5f);
        Assert.False(CartAnimations.NeedRespawn);
        Run(1.5f);
        Assert.True(CartAnimations.NeedRespawn);
        Assert.True(CartAnimations.IsPlaying("left_death"));
        Assert.True(Sounds.OffTrack.isPlaying);

        Program.Command("hold R");
        Assert.False(CartAnimations.NeedRespawn);
    }

    [Fact]
    public void NothingLeansWhileBlocked()
    {
        StartRace();
        CartAnimations.Block();
        Program.Command("hold A");
        Assert.False(CartAnimations.IsPlaying("left_out"));
    }

    [Fact]
    public void AFallFadesOutTakesThePenaltyRespawnsAndRestoresTheSpeed()
    {
        Load("level_01", () =>
        {
            foreach (var item in UnityEngine.Object.FindObjectsOfType(typeof(Collectable))) ((Collectable)item).gameObject.SetActive(false);
            NoLoops();
        });
        SkipIntro();
        Run(0.5f);
        Tap("answer_1");
        Run(6);
        float speed = Cart.MaxSpeed;
        Input.KeyDown(KeyCode.A);
        RunUntil(() => CartAnimations.NeedRespawn, 5);
        Input.KeyUp(KeyCode.A);
        Step();
        Step();
        Assert.Equal(0f, Cart.MaxSpeed);
        Assert.True(Fade.IsFadeOut);
        // From the two steps: the fade-out still runs at 2.8 s with the -50 penalty already taken,
        // and has ended by 3.1 s with the cart respawned and fading in; 2.1 s later the fade-in is
        // over and the earlier speed is back.
        Run(2.8f);
        Assert.True(Fade.IsFadeOut);
        Assert.Equal(-50, Statistics.GetScore());
        Run(0.3f);
        Assert.False(Fade.IsFadeOut);
        Assert.False(CartAnimations.NeedRespawn);
        Assert.True(Fade.IsFadeIn);
        Run(2.1f);
        Assert.False(Fade.IsFadeIn);
        Assert.Equal(speed, Cart.MaxSpeed);
        Assert.Equal("Go!!!", GameObject.Find("Countdown").GetComponent<TextMesh>().text);
    }
}
