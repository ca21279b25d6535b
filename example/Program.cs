// The start: plays the engine's part. Loads the first scene, runs frames and turns typed commands,
// one a line, into the player's input.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Servers;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// One frame's length in seconds. Step hands it to Engine.Step every time, however long the
    /// frame really took, and "wait" turns seconds into frames at the same 30 a second.
    /// </summary>
    const float Frame = 1 / 30f;
    /// <summary>Set by the start: its frames keep to the clock, 30 a second.</summary>
    static bool paced;

    public static void Main()
    {
        // Both servers start before any scene loads. They are disposed when Main returns, after
        // the command loop ends.
        using var newsletter = new NewsletterServer();
        using var mail = new MailServer();
        // HttpClient requests that use the default proxy are sent to the newsletter server,
        // whatever host their URL names.
        HttpClient.DefaultProxy = new WebProxy(newsletter.Address);
        MailSend._host = "127.0.0.1";
        MailSend._port = mail.Port;
        // A certificate check that goes through ServicePointManager passes only for the mail
        // server's own certificate, compared by hash string; a null certificate fails.
        ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
            certificate != null && certificate.GetCertHashString() == mail.Certificate.GetCertHashString();

        // The loader must be set before LoadLevel, which asks it to build the named scene.
        Application.SceneLoader = Scenes.Build;
        Application.LoadLevel("splash");
        // A zero-length first frame runs before pacing is turned on. From here on, each Step
        // sleeps out the rest of its thirtieth of a second.
        Engine.Step(0);
        paced = true;
        Console.WriteLine("Commands: tap NAME | tapat X Y | type TEXT | hold KEY | release KEY | tilt X | wait SECONDS | look | quit");
        string line;
        // The loop stops on a quit requested by a script, at the end of input, or when Command
        // returns false. Each line is trimmed before it is run.
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            if (!Command(line.Trim())) break;
    }

    /// <summary>Runs one command; false to stop.</summary>
    public static bool Command(string line)
    {
        // The line splits at the first run of spaces into at most two parts, so "type hello world"
        // gives the command "type" and the argument "hello world". A blank line does nothing and
        // returns true.
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "tap":
                var target = GameObject.Find(arg);
                // Since && binds tighter than ||, the point is null when nothing has that name, or
                // when the object has no GUITexture and there is no main camera for ScreenPoint to
                // use.
                Vector2? point = target == null || target.guiTexture == null && Camera.main == null ? null : ScreenPoint(target);
                // A point outside the screen counts as not on screen, and nothing is tapped.
                if (point is not Vector2 p || !new Rect(0, 0, Screen.width, Screen.height).Contains(p)) Console.WriteLine("Nothing named " + arg + " is on screen");
                else Tap(p);
                break;
            case "tapat":
                // Expects two numbers separated by one space, read with a dot as the decimal mark,
                // as in "tapat 120.5 300".
                float[] xy = arg.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                Tap(new Vector2(xy[0], xy[1]));
                break;
            case "type":
                // The text is set before the frame runs, so scripts see it during that frame.
                Input.inputString = arg;
                Step();
                break;
            case "hold":
                // The key name is matched ignoring case, so "hold space" gives KeyCode.Space. The
                // key stays down until a "release" command.
                Input.KeyDown(Enum.Parse<KeyCode>(arg, true));
                Step();
                break;
            case "release":
                Input.KeyUp(Enum.Parse<KeyCode>(arg, true));
                Step();
                break;
            case "tilt":
                // Only the x axis tilts; y and z are set to zero each time.
                Input.acceleration = new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), 0, 0);
                Step();
                break;
            case "wait":
                // Seconds become whole frames by rounding: "wait 1.5" runs 45 frames, and anything
                // under a sixtieth of a second runs none.
                for (int i = 0, frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 30); i < frames; i++) Step();
                break;
            case "look":
                Look();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>Where an object appears: the centre of a GUITexture's rect, else its position seen by the main camera.</summary>
    public static Vector2 ScreenPoint(GameObject g) =>
        g.guiTexture != null ? g.guiTexture.GetScreenRect().center : (Vector2)Camera.main.WorldToScreenPoint(g.transform.position);

    /// <summary>A finger goes down for one step and comes up the next.</summary>
    public static void Tap(Vector2 point)
    {
        Input.TouchDown(point);
        Step();
        Input.TouchUp();
        Step();
    }

    /// <summary>One frame; in the start it takes a thirtieth of a second of the clock.</summary>
    static void Step()
    {
        // The sleep covers only what is left of the thirtieth after Engine.Step. A slower frame
        // does not sleep, and the time it lost is not made up.
        long start = Stopwatch.GetTimestamp();
        Engine.Step(Frame);
        TimeSpan left = TimeSpan.FromSeconds(Frame) - Stopwatch.GetElapsedTime(start);
        if (paced && left > TimeSpan.Zero) Thread.Sleep(left);
    }

    /// <summary>
    /// The bounds are inclusive and use the screen-fraction units that GUIText positions have in
    /// the scenes, such as 0.1 by 0.95.
    /// </summary>
    static bool OnScreen(Vector3 p) => p.x >= 0 && p.x <= 1 && p.y >= 0 && p.y <= 1;

    static void Look()
    {
        // Lists three things: enabled GUITexts that have text and an on-screen position;
        // TextMeshes whose renderer is missing, or enabled and not fully transparent, wherever
        // they are; and GUI.drawn entries that have text and alpha above zero.
        Console.WriteLine("Level: " + Application.loadedLevelName);
        foreach (var t in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().Where(t => t.enabled && t.text != "" && OnScreen(t.transform.position)))
            Console.WriteLine("  text " + t.name + ": " + t.text);
        foreach (var t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>().Where(t => t.renderer == null || t.renderer.enabled && t.renderer.material.color.a > 0))
            if (t.text != "") Console.WriteLine("  text " + t.name + ": " + t.text);
        foreach (var d in GUI.drawn.Where(d => !string.IsNullOrEmpty(d.text) && d.alpha > 0))
            Console.WriteLine("  " + d.kind + ": " + d.text);
    }
}
