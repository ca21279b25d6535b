/*
 * Exercises the menu forms and several small scene scripts by tapping the screen and reading back
 * what they produce: GUI.drawn labels and text fields, Gizmos lines, Application's level, URLs and
 * quit request, OptionsClass values, and mail received by a local MailServer. Click turns GUI
 * pixels with y down into the y-up taps Program.Tap takes. Tests that add scripts by hand run
 * Engine.Step or Run before using them.
 */
using System.Linq;
using System.Net;
using Servers;
using UnityEngine;
using Xunit;

public class FormTests : Fresh
{
    /// <summary>Clicks at a GUI point (pixels, y down).</summary>
    static void Click(float x, float y) => Program.Tap(new Vector2(x, Screen.height - y));
    static string[] Labels => GUI.drawn.Where(d => d.kind == "label").Select(d => d.text).ToArray();
    static string[] Fields => GUI.drawn.Where(d => d.kind == "text").Select(d => d.text).ToArray();

    [Theory]
    [InlineData("EmailConfYes", true)]
    [InlineData("EmailConfNo", false)]
    public void ConsentSetsThePermissionAndOpensTheForm(string button, bool allow)
    {
        // Starts from the opposite value, so the assertion shows that the button itself set the
        // permission.
        Statistics.allow = !allow;
        Load("priv_poly");
        Tap(button);
        Assert.Equal(allow, Statistics.allow);
        Assert.Equal("email", Application.loadedLevelName);
    }

    [Fact]
    public void ConsentBackGoesToTheMenu()
    {
        Load("priv_poly");
        Tap("privpolyBack");
        Assert.Equal("main_menu", Application.loadedLevelName);
    }

    static void Fill(string name, string email)
    {
        // Typing goes to the field last clicked and adds to its text; GUI y 50 is the name field
        // and 120 the email field, the order in which Fields lists them.
        Click(210, 50);
        Program.Command("type " + name);
        Click(210, 120);
        Program.Command("type " + email);
    }

    [Fact]
    public void SubmitChecksTheFieldsAndSendsTheMail()
    {
        // Mail goes to a local test server; the certificate callback accepts the TLS connection
        // only when the certificate's hash equals that server's.
        using var server = new MailServer();
        MailSend._host = "127.0.0.1";
        MailSend._port = server.Port;
        ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, errors) =>
            certificate.GetCertHashString() == server.Certificate.GetCertHashString();
        Load("email");
        // An empty name with a valid address gives only the length message and leaves both fields
        // as typed.
        Fill("", "tester@example.com");
        Click(210, 150);
        Assert.Equal(new[] { "", "tester@example.com" }, Fields);
        Assert.Contains("email or name too short", Labels);
        Assert.DoesNotContain("wrong email format", Labels);

        Fill("Tester", "");
        // The email field still holds the address from the failed submit, so the backspaces erase
        // it before a@b goes in; a@b then gets only the format message, and nothing is sent.
        Program.Command("type \b\b\b\b\b\b\b\b\b\b\b\b\b\b\b\b\b\ba@b");
        Click(210, 150);
        Assert.Contains("wrong email format", Labels);
        Assert.DoesNotContain("email or name too short", Labels);
        Assert.Empty(server.Received);

        Click(210, 120);
        Program.Command("type .com");
        Click(210, 150);
        var mail = Assert.Single(server.Received);
        Assert.Equal(new[] { "a@b.com" }, mail.To);
        Assert.Equal("test sub", mail.Subject);
        Assert.StartsWith("Hello Tester!", mail.Body);
        Assert.Equal(new[] { "", "" }, Fields);
        Assert.DoesNotContain("wrong email format", Labels);

        Fill("Tester", "tester@example.com");
        Click(210, 150);
        Assert.Equal(2, server.Received.Count);
        Assert.Equal(new[] { "tester@example.com" }, server.Received.Last().To);
        Assert.Equal("test sub", server.Received.Last().Subject);
    }

    [Fact]
    public void ClearEmptiesTheFormAndTheButtonsShareAndExit()
    {
        Load("email");
        Fill("Tester", "tester@mail.example");
        // GUI y 180 is the clear button; the rows at 210 and 240 are share buttons, each checked
        // through the last URL it opened, and y 270 only requests quitting.
        Click(210, 180);
        Assert.Equal(new[] { "", "" }, Fields);

        Click(90, 210);
        Assert.StartsWith("http://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&link=http%3A%2F%2Fwww.coastergame.example%2F&picture=", Application.OpenedUrls.Last());
        Assert.Contains("&caption=this+game+is+awesome&", Application.OpenedUrls.Last());
        Click(210, 210);
        Assert.Equal("https://twitter.com/intent/tweet?text=test+test+test&url=http%3A%2F%2Fwww.coastergame.example%2F", Application.OpenedUrls.Last());
        Click(330, 210);
        Assert.Equal("https://plus.google.com/share?url=http%3A%2F%2Fwww.coastergame.example%2F", Application.OpenedUrls.Last());
        Click(210, 240);
        Assert.StartsWith("http://www.linkedin.com/shareArticle?mini=true&url=http%3A%2F%2Fwww.coastergame.example%2F&title=title+rollercoaster+test&summary=", Application.OpenedUrls.Last());
        Assert.False(Application.QuitRequested);
        Click(210, 270);
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void TheOptionsFormEditsTheSharedOptions()
    {
        OptionsClass.m_musicVolume = 30;
        new GameObject("options").AddComponent<OptionsForm>();
        Engine.Step(Frame);
        Engine.Step(Frame);
        Assert.Contains("30", Labels);

        // A touch held for one frame at x 125 on the volume row sets the music volume to 50, and
        // the label follows.
        Input.TouchDown(new Vector2(125, Screen.height - 140));
        Engine.Step(Frame);
        Input.TouchUp();
        Engine.Step(Frame);
        Assert.Equal(50f, OptionsClass.m_musicVolume, 0);
        Assert.Contains("50", Labels);

        Click(255, 225);
        Assert.True(OptionsClass.m_mute);
        Click(105, 295);
        Assert.False(OptionsClass.m_controllerChoice);
        Click(205, 295);
        Assert.True(OptionsClass.m_controllerChoice);
        Click(155, 362);
        Assert.Equal("main_menu", Application.loadedLevelName);
    }

    [Fact]
    public void TheSliderFollowsATouchInsideItsRect()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var slider = new GameObject("slider").AddComponent<Slider>();
        slider.Helper = new GameObject("helper").transform;
        slider.Size = new Vector2(200, 20);
        Engine.Step(Frame);
        Assert.Equal(1f, slider.Percent);
        // The slider is drawn at x 512 with width 200; the tap at x 562 lies 50 pixels in, and 50
        // / 200 gives 0.25. The tap at x 900 lies right of 712, outside the rect, and changes
        // nothing.
        Program.Tap(new Vector2(562, 390));
        Assert.Equal(0.25f, slider.Percent, 3);
        Assert.Equal(new Rect(512, 364, 200, 20), GUI.drawn[0].rect);
        Program.Tap(new Vector2(900, 390));
        Assert.Equal(0.25f, slider.Percent, 3);
    }

    [Fact]
    public void TheVolumeBarFollowsATouchBetweenNoneAndFull()
    {
        var bar = new GameObject("bar").AddComponent<VolumeBar>();
        Engine.Step(Frame);
        // Taps on the bar's row set the volume by their x: 50 gives 0, 100 gives 0.5 and 149 gives
        // 1; the tap at (130, 500) is off that row and leaves 0.5.
        Program.Tap(new Vector2(100, Screen.height - 105));
        Assert.Equal(0.5f, bar._volume);
        Program.Tap(new Vector2(130, 500));
        Assert.Equal(0.5f, bar._volume);
        Program.Tap(new Vector2(149, Screen.height - 105));
        Assert.Equal(1f, bar._volume);
        Program.Tap(new Vector2(50, Screen.height - 105));
        Assert.Equal(0f, bar._volume);
    }

    [Fact]
    public void TheBarMakerHandsOnItsTextures()
    {
        var maker = new GameObject("bar").AddComponent<instantiateBar>();
        maker.bgr = new Texture2D();
        maker.sld = new Texture2D();
        Engine.Step(Frame);
        // The first step gives the maker a VolumeBar on its own object with both textures handed
        // on; the next step draws two GUI items.
        Assert.Same(maker.volumeBar, maker.GetComponent<VolumeBar>());
        Assert.Same(maker.bgr, maker.volumeBar.bgr);
        Assert.Same(maker.sld, maker.volumeBar.clr);
        Engine.Step(Frame);
        Assert.Equal(2, GUI.drawn.Count);
    }

    [Theory]
    [InlineData(true, false, 0.6f, 0f)]
    [InlineData(false, true, 0f, 0.6f)]
    [InlineData(true, true, 0.6f, 0.6f)]
    [InlineData(false, false, 0f, 0f)]
    public void TheTextureScrollsOnTheChosenDirections(bool u, bool v, float x, float y)
    {
        var g = new GameObject("scroller");
        g.AddComponent<MeshRenderer>();
        var scroller = g.AddComponent<TextureScroller>();
        scroller.u = u;
        scroller.v = v;
        // After 3.2 s only the chosen axes have moved, each to an offset of 0.6 within two
        // decimals.
        Run(3.2f);
        Vector2 offset = g.renderer.material.GetTextureOffset("_MainTex");
        Assert.Equal(x, offset.x, 2);
        Assert.Equal(y, offset.y, 2);
    }

    [Fact]
    public void ADummyButtonHidesItself()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().gameObject.AddComponent<InputManager>().transform.position = new Vector3(0, 0, -10);
        var button = new GameObject("dummy");
        button.AddComponent<BoxCollider>();
        button.AddComponent<DummyTouchable>();
        Engine.Step(Frame);
        Tap("dummy");
        Assert.False(button.activeSelf);
    }

    static GameObject Spline(string name, params Vector3[] points)
    {
        var g = new GameObject(name);
        g.AddComponent<MeshFilter>().mesh = new Mesh { vertices = points };
        g.AddComponent<ImportSpline>();
        return g;
    }

    /// <summary>
    /// Two rows of three points, at y 0 and y 1, so each of the first three lies directly below its
    /// partner in the second three.
    /// </summary>
    static readonly Vector3[] Points = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(2, 1, 0) };

    [Fact]
    public void TheSplineViewDrawsItsLinesAndHidesAtPlay()
    {
        var single = Spline("single", Points);
        var view = single.AddComponent<SplineView>();
        single.SendMessage("OnDrawGizmos");
        // Six points joined in order give five lines in the view's spline colour.
        Assert.Equal(5, Gizmos.Lines.Count(l => l.color.r == view.SplineColor.r && l.color.g == view.SplineColor.g));

        Gizmos.drawn.Clear();
        var twin = Spline("double", Points);
        twin.GetComponent<ImportSpline>().DoubleSpline = true;
        var twinView = twin.AddComponent<SplineView>();
        twinView.HideOnExecute = false;
        twin.SendMessage("OnDrawGizmos");
        // As a double spline the same six points give four lines, as two rows of three joined in
        // order would, one of them joining the first two points of the second row.
        Assert.Equal(4, Gizmos.Lines.Count());
        Assert.Contains(Gizmos.Lines, l => l.a == Points[3] && l.b == Points[4]);

        // One step later the view with HideOnExecute at its default has hidden its object, while
        // the one set false has not.
        Engine.Step(Frame);
        Assert.False(single.activeSelf);
        Assert.True(twin.activeSelf);
    }

    [Fact]
    public void TheSplineDifferenceJoinsMatchingWaypoints()
    {
        var diff = new GameObject("diff").AddComponent<drawSplinesDiff>();
        diff.s1 = Spline("s1", Points.Take(3).ToArray());
        diff.s2 = Spline("s2", Points.Skip(3).ToArray());
        diff.gameObject.SendMessage("OnDrawGizmos");
        // Each waypoint of s1 is joined to the one with the same index in s2, in order.
        Assert.Equal(new[] { (Points[0], Points[3]), (Points[1], Points[4]), (Points[2], Points[5]) }, Gizmos.Lines.Select(l => (l.a, l.b)));
    }

    [Fact]
    public void TheCartsGizmosDrawItsPath()
    {
        Load("level_01");
        GameObject.Find("Wagon").SendMessage("OnDrawGizmos");
        Vector3[] track = Scenes.Track;
        for (int i = 0; i < track.Length - 1; i++)
            Assert.Contains(Gizmos.Lines, l => l.a == track[i] && l.b == track[i + 1]);
    }
}
