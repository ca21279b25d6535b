// The scenes the scripts load, built as the engine would load them: the objects that the scripts
// find by name or get through their fields, with those components and values, and no more.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each builder creates fresh objects. Build is the loader that Program gives to
/// Application.SceneLoader, and it is called with the scene's name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Names are matched exactly, except levels: "level_03" parses the text after the first seven
    /// characters and builds level 3. An unknown name prints a message and builds nothing.
    /// </summary>
    public static void Build(string name)
    {
        if (name == "splash") Splash();
        else if (name == "main_menu") MainMenu();
        else if (name.StartsWith("level_0")) Level(int.Parse(name.Substring(7)));
        else if (name == "priv_poly") PrivPoly();
        else if (name == "email") Email();
        else Console.WriteLine("No such scene: " + name);
    }

    /// <summary>
    /// A null parent leaves the object at the root. The position is local, so a button at (-6, 0)
    /// under the main_menu panel at y 4.5 sits at world (-6, 4.5).
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    /// <summary>
    /// An Animation already on the object is reused, so repeated calls add more clips to one
    /// component. Every name passed gets its own clip with the same length and wrap mode.
    /// </summary>
    static Animation Clips(GameObject g, WrapMode mode, float length, params string[] names)
    {
        var a = g.GetComponent<Animation>() ?? Add<Animation>(g);
        foreach (var n in names) a.AddClip(new AnimationClip(n, length, mode), n);
        return a;
    }

    /// <summary>
    /// The collider is 0.2 deep, and width and height default to 1. A MeshRenderer comes with every
    /// box.
    /// </summary>
    static GameObject Box(string name, Transform parent, float x, float y, float width = 1, float height = 1)
    {
        var g = Obj(name, parent, x, y);
        Add<BoxCollider>(g).size = new Vector3(width, height, 0.2f);
        Add<MeshRenderer>(g);
        return g;
    }

    /// <summary>
    /// The object is named after the script's type, so "tap MainMenuNewGame" finds it through
    /// GameObject.Find.
    /// </summary>
    static T Button<T>(Transform parent, float x, float y) where T : Touchable => Add<T>(Box(typeof(T).Name, parent, x, y));

    static Font Font(string name) => new Font { name = name };

    /// <summary>
    /// The MainCamera tag is what Camera.main looks for. The AudioSource and AudioListener share
    /// the camera's object, and the Camera is added last and returned.
    /// </summary>
    static Camera MainCamera(float x, float y, float z)
    {
        var g = Obj("Main Camera", null, x, y, z);
        g.tag = "MainCamera";
        Add<AudioSource>(g);
        Add<AudioListener>(g);
        return Add<Camera>(g);
    }

    /// <summary>
    /// The three-second one-shot clip starts playing as the scene is built, before the splash
    /// script is added.
    /// </summary>
    public static void Splash()
    {
        var g = Obj("splash");
        Clips(g, WrapMode.Once, 3, "splash").Play("splash");
        Add<splash>(g);
    }

    /// <summary>
    /// Every menu panel root gets one one-second, one-shot clip, named "move" unless another name
    /// is given; the newsletter panel uses "Take 001".
    /// </summary>
    static GameObject Panel(string name, float y, string clip = "move")
    {
        var p = Obj(name, null, 0, y);
        Clips(p, WrapMode.Once, 1, clip);
        return p;
    }

    /// <summary>
    /// Panels stack down the y axis from 4.5 to -4.5 in steps of 1.5, and some share a row:
    /// new_game and new_game_info at 3, pick_level and loading_screen at -1.5, and extras, credits
    /// and tutorial at -4.5. Buttons in a panel are 1.5 apart, starting at x -6.
    /// </summary>
    public static void MainMenu()
    {
        var camera = MainCamera(0, 0, -10);
        Add<InputManager>(camera.gameObject);
        var gui = Add<newGameGui>(camera.gameObject);
        // The chained assignment gives all three sizes the same Font object.
        gui.smallFont = gui.regularFont = gui.largeFont = Font("menu");
        gui.smallFontInput = gui.regularFontInput = gui.largeFontInput = Font("menu");

        foreach (var n in new[] { "Menu_Appear", "Menu_Click", "Menu_Back", "Menu_Select" }) Add<AudioSource>(Obj(n));
        Add<MenuAudio>(Obj("MenuAudio"));
        // Sits 0.1 nearer the camera than the buttons at z 0.
        Add<MeshRenderer>(Obj("button_active", null, 0, 0, -0.1f));

        var menu = Panel("main_menu", 4.5f).transform;
        Button<MainMenuNewGame>(menu, -6, 0);
        Button<MainMenuContinue>(menu, -4.5f, 0);
        Button<MainMenuOptions>(menu, -3, 0);
        Button<MainMenuExtras>(menu, -1.5f, 0);
        Button<MainMenuCredits>(menu, 0, 0);
        Button<MainMenuTutorial>(menu, 1.5f, 0);

        var newGame = Panel("new_game", 3).transform;
        var ok = Button<newGameOK>(newGame, -6, 0);
        // The hint is a child 0.7 below the OK button, with its renderer off at the start.
        Add<MeshRenderer>(Obj("hint", ok.transform, 0, -0.7f)).enabled = false;
        Obj("text_field", newGame, 4.5f, 0);
        Panel("new_game_info", 3);

        var pickCharacter = Panel("pick_character", 1.5f).transform;
        Button<pickCharacter01>(pickCharacter, -6, 0);
        Button<pickCharacter02>(pickCharacter, -4.5f, 0);
        Button<pickCharacter03>(pickCharacter, -3, 0);
        Button<pickCharacter04>(pickCharacter, -1.5f, 0);
        Button<pickCharacter05>(pickCharacter, 0, 0);
        Button<pickCharacterBack>(pickCharacter, 1.5f, 0);
        Button<pickCharacterOk>(pickCharacter, 3, 0);
        var characters = Obj("Characters", null, 6, 1.5f).transform;
        // The five characters sit at local (-100, -100) under a parent at (6, 1.5), far from the
        // panels.
        for (int i = 1; i <= 5; i++) Add<MeshRenderer>(Obj("character_0" + i, characters, -100, -100));
        Add<MeshRenderer>(Obj("puff", null, 0, -20));

        var newsletter = Panel("newsletter_confirm", 0, "Take 001").transform;
        var letter = Button<newsletterOk>(newsletter, -6, 0);
        letter.infoText = Add<TextMesh>(Obj("newsletter_info", newsletter, -3, 0));
        letter.mStyle.font = letter.inputStyle.font = letter.smallFont = letter.largeFont = Font("menu");
        letter.smallFontInput = letter.largeFontInput = Font("menu");
        Button<newsletterNo>(newsletter, -4.5f, 0);
        // Makes two objects both named text_field, a parent and its child, under the newsletter
        // panel.
        Obj("text_field", Obj("text_field", newsletter, 4.5f, 0).transform);

        var pickLevel = Panel("pick_level", -1.5f).transform;
        Button<pickLevel01>(pickLevel, -6, 0);
        Button<pickLevel02>(pickLevel, -4.5f, 0);
        Button<pickLevel03>(pickLevel, -3, 0);
        Button<pickLevel04>(pickLevel, -1.5f, 0);
        // For i from 1 to 4, x is -7.5 + 1.5 * i, giving -6, -4.5, -3 and -1.5. That is under each
        // level button, 0.7 lower, with the renderer off.
        for (int i = 1; i <= 4; i++) Add<MeshRenderer>(Obj("level_0" + i + "_on", pickLevel, -7.5f + 1.5f * i, -0.7f)).enabled = false;
        Button<pickLevelBack>(pickLevel, 0, 0);
        Button<pickLevelOk>(pickLevel, 1.5f, 0);
        // Each label gets a child named Points, so both labels hold an object of that name.
        Obj("Points", Obj("label_level_points", pickLevel, 4.5f, 0.3f).transform);
        Obj("Points", Obj("label_all_points", pickLevel, 4.5f, -0.3f).transform);
        Panel("loading_screen", -1.5f);

        var options = Panel("options", -3);
        // The music meter is at x -5 and the sfx meter at x 0. Each has a bar 0.6 above a collider
        // 3 wide and 0.6 tall.
        foreach (var (meter, x) in new[] { ("music", -5f), ("sfx", 0f) })
        {
            var bar = Obj(meter + "_meter", options.transform, x, 0.6f);
            Add<MeshRenderer>(bar);
            // The mesh holds four vertices and four uv entries, all zero vectors.
            Add<MeshFilter>(bar).mesh = new Mesh { vertices = new Vector3[4], uv = new Vector2[4] };
            Add<BoxCollider>(Obj(meter + "_collider", options.transform, x, 0)).size = new Vector3(3, 0.6f, 0.2f);
        }
        Obj("music_bg", options.transform, -5, 0.9f);
        Add<MeshRenderer>(Obj("device_on", options.transform, 3, 0));
        Add<MeshRenderer>(Obj("button_on", options.transform, 4.5f, 0));
        Add<AudioManagement>(options);

        var extras = Panel("extras", -4.5f).transform;
        Button<ExtrasBack>(extras, -6, 0);
        Button<ExtrasLink>(extras, -4.5f, 0);
        Button<twitterShare>(extras, -3, 0);

        var credits = Panel("credits", -4.5f);
        Add<animationListener>(credits);
        // The credits list sits at the root, at x 10, rather than under the credits panel.
        var list = Obj("credits_list", null, 10, -1.4f);
        string[] lines = { "CREDITS", "Game design", "Programming", "Art", "Sound", "Thanks for playing" };
        for (int i = 0; i < lines.Length; i++)
        {
            // Each line is 0.5 below the one before it, so the last of the six sits at local y
            // -2.5.
            var line = Obj("credit_" + i, list.transform, 0, -0.5f * i);
            Add<TextMesh>(line).text = lines[i];
            Add<MeshRenderer>(line);
        }
        var scroll = Add<CreditsScroll>(list);
        scroll.speed = 1;
        // The back button holds the scroll script, so it can reach the list it moves.
        Button<CreditsBack>(credits.transform, 0, 0).CreditsList = scroll;

        Panel("tutorial", -4.5f);
    }

    public static void PrivPoly()
    {
        Add<InputManager>(MainCamera(0, 0, -10).gameObject);
        // These three buttons sit at the root, 3 apart, with no panel to parent them.
        Button<EmailConfYes>(null, -3, 0);
        Button<EmailConfNo>(null, 0, 0);
        Button<privpolyBack>(null, 3, 0);
    }

    public static void Email()
    {
        // This scene has no InputManager, unlike the menu and privacy scenes.
        MainCamera(0, 0, -10);
        Add<myEmailForm>(Obj("email_form"));
    }

    /// <summary>
    /// x and y are fractions of the screen, as GUITexture positions are. The inset centres a
    /// width-by-height pixel box on that point, so the default 80 gives Rect(-40, -40, 80, 80).
    /// </summary>
    static GUITexture Tex(string name, Transform parent, float x, float y, float width = 80, float height = 80)
    {
        var t = Add<GUITexture>(Obj(name, parent, x, y));
        t.pixelInset = new Rect(-width / 2, -height / 2, width, height);
        return t;
    }

    /// <summary>
    /// The text defaults to empty, which Look skips.
    /// </summary>
    static GUIText Text(string name, Transform parent, float x, float y, Font font, string text = "")
    {
        var t = Add<GUIText>(Obj(name, parent, x, y));
        t.font = font;
        t.text = text;
        return t;
    }

    /// <summary>
    /// Only vertices are set; ImportSpline reads the track from this mesh.
    /// </summary>
    static Mesh Points(Vector3[] points) => new Mesh { vertices = points };

    const int TrackPoints = 12;
    const float TrackRadius = 10;

    /// <summary>The track's waypoints: a circle on the ground, run counterclockwise seen from above.</summary>
    public static Vector3[] Track => Enumerable.Range(0, TrackPoints)
        .Select(i => new Vector3(TrackRadius * MathF.Cos(2 * MathF.PI * i / TrackPoints), 0, TrackRadius * MathF.Sin(2 * MathF.PI * i / TrackPoints))).ToArray();

    /// <summary>
    /// These looping clips are one second long. The lean moves below play once in 0.3 seconds.
    /// </summary>
    static readonly string[] CartClips = { "idle_stop", "idle_slow", "idle_fast", "left_idle", "right_idle" };
    static readonly string[] CartMoves = { "left_out", "left_in", "right_out", "right_in" };

    /// <summary>
    /// Each of the five character models and the wagonik child get this same clip set.
    /// </summary>
    static void CartAnimation(GameObject g)
    {
        Clips(g, WrapMode.Loop, 1, CartClips);
        Clips(g, WrapMode.Once, 0.3f, CartMoves);
        Clips(g, WrapMode.Once, 0.6f, "jump");
        Clips(g, WrapMode.Once, 1, "cheer");
        Clips(g, WrapMode.Once, 1.5f, "left_death", "right_death");
    }

    public static void Level(int id)
    {
        Vector3[] track = Track;
        // With 12 points on a radius of 10, point i is at angle 30 * i degrees. start is (10, 0,
        // 0), and ahead runs toward track[1] at (8.66, 0, 5), about (-0.26, 0, 0.97).
        Vector3 start = track[0], ahead = (track[1] - track[0]).normalized;
        Font font = Font("hud"), small = Font("small"), regular = Font("regular"), large = Font("large"), huge = Font("huge");

        // Eight units behind the start along -ahead and 3 up, about (12.07, 3, -7.73).
        var camera = MainCamera(start.x - ahead.x * 8, 3, start.z - ahead.z * 8);
        camera.transform.LookAt(start);
        Add<Statistics>(camera.gameObject).LevelID = id;

        // A second camera high over the centre, at (0, 15, -15). Its five-second, one-shot clip
        // plays as the level is built.
        var travel = Obj("InGameCamera", null, 0, 15, -15);
        travel.transform.LookAt(Vector3.zero);
        Add<Camera>(travel);
        Add<AudioListener>(travel);
        Clips(travel, WrapMode.Once, 5, "InGameCamera").Play("InGameCamera");

        var trackObject = Obj("Track");
        Add<MeshFilter>(trackObject).mesh = Points(track);
        Add<ImportSpline>(trackObject);
        var rotationObject = Obj("TrackRotation");
        // Each waypoint is pushed one unit outward from the centre, so track[0] becomes (11, 0,
        // 0).
        Add<MeshFilter>(rotationObject).mesh = Points(track.Select(p => p + p.normalized).ToArray());
        Add<ImportSpline>(rotationObject);

        var countdown = Obj("Countdown");
        var countdownText = Add<TextMesh>(countdown);
        var countdownRenderer = Add<MeshRenderer>(countdown);

        var label = Engine.Asset(Obj("PointsLabel"));
        var labelText = Add<TextMesh>(label);
        Add<MeshRenderer>(label);
        var particle = Add<ParticleSystem>(Engine.Asset(Obj("CollectParticle")));

        // The wagon starts at track[0] facing ahead. Its collider is 2.5 long along its forward
        // axis.
        var wagon = Obj("Wagon", null, start.x, start.y, start.z);
        wagon.transform.rotation = Quaternion.LookRotation(ahead);
        Add<BoxCollider>(wagon).size = new Vector3(1.5f, 1.5f, 2.5f);
        var move = Add<Move>(wagon);
        move.ObjectCamera = camera.transform;
        move.ObjectTravelCamera = travel.transform;
        move.theText = countdown.transform;
        move.textMesh = countdownText;
        move.render = countdownRenderer;
        move.TapScreenStyle.font = move.FinishRaceScreenStyle.font = font;
        move.blackTexture = new Texture { name = "black" };
        // Makes character_01 to character_05. Each material is named after its object.
        move.Characters = Enumerable.Range(1, 5).Select(i =>
        {
            var c = Engine.Asset(Obj("character_0" + i));
            Add<MeshRenderer>(c).material.name = c.name;
            CartAnimation(c);
            return c;
        }).ToArray();
        var spline = Add<MoveBySpline>(wagon);
        spline.Spline = trackObject;
        spline.RotationSpline = rotationObject;
        spline.camera = camera.transform;
        Add<CartAnimations>(wagon).timeToDeath = 2;
        var audio = Add<CartAudio>(wagon);
        // Every public field of CartAudio whose type is AudioSource is filled by reflection with a
        // child named "sound_" plus the field name. A new field of that type gets its source
        // without a change here.
        foreach (var f in typeof(CartAudio).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            f.SetValue(audio, Add<AudioSource>(Obj("sound_" + f.Name, wagon.transform)));
        Add<CollectItems>(wagon);
        CartAnimation(Obj("wagonik", wagon.transform));
        Obj("crazy_profesor_roller_anim", wagon.transform);

        var hudObject = Obj("Hud");
        var hud = Add<Hud>(hudObject);
        // The HUD buttons are set in screen fractions: left and right at the bottom left, jump at
        // the bottom right, pause at the top right.
        hud.leftButton = Tex("left", hudObject.transform, 0.08f, 0.12f).gameObject;
        hud.rightButton = Tex("right", hudObject.transform, 0.24f, 0.12f).gameObject;
        hud.jumpButton = Tex("jump", hudObject.transform, 0.9f, 0.12f).gameObject;
        hud.pauseButton = Tex("pause", hudObject.transform, 0.95f, 0.9f).gameObject;
        hud.pointsTextField = Text("points", hudObject.transform, 0.1f, 0.95f, font).gameObject;
        hud.questionTextField = Text("questions", hudObject.transform, 0.3f, 0.95f, font).gameObject;
        hud.powerupsTextField = Text("powerups", hudObject.transform, 0.5f, 0.95f, font).gameObject;
        hud.nextQuestionTextField = Text("next_question", hudObject.transform, 0.7f, 0.95f, font).gameObject;
        // The points GUIText is the only styled points text.
        hud.PointsStyledTexts = new[] { hud.pointsTextField.guiText };
        hud.PointsStyle.font = font;
        hud.UpdatedColor = Color.yellow;
        hud.smallHudFont = hud.smallPointsFont = small;
        hud.regularHudFont = hud.regularPointsFont = regular;
        hud.largeHudFont = hud.largePointsFont = large;
        hud.HugePointsFont = huge;
        Add<InputHud>(Obj("InputHud")).hud = hud;

        var question = Obj("Question");
        var show = Add<ShowQuestion>(question);
        show.QuestionTxt = Text("question_text", question.transform, 0.5f, 0.8f, font).gameObject;
        // The answers are 0.14 apart, from 0.62 down to 0.34, and the internet texture sits level
        // with the third.
        show.AnswerTxt1 = Answer("answer_1", question.transform, 0.5f, 0.62f, font);
        show.AnswerTxt2 = Answer("answer_2", question.transform, 0.5f, 0.48f, font);
        show.AnswerTxt3 = Answer("answer_3", question.transform, 0.5f, 0.34f, font);
        show.internet = Tex("internet", question.transform, 0.85f, 0.34f);
        show.tinyHudFont = small; show.smallHudFont = small; show.regularHudFont = regular; show.largeHudFont = large;

        var pause = Obj("Pause");
        var showPause = Add<ShowPause>(pause);
        // Pause buttons are 200 by 50 pixels, 0.12 apart down the screen.
        showPause.Resume = Tex("resume", pause.transform, 0.3f, 0.6f, 200, 50).gameObject;
        showPause.Restart = Tex("restart", pause.transform, 0.3f, 0.48f, 200, 50).gameObject;
        showPause.Quit = Tex("quit", pause.transform, 0.3f, 0.36f, 200, 50).gameObject;

        var stars = Obj("Stars");
        var showStars = Add<ShowStars>(stars);
        showStars.Menu = Tex("menu", stars.transform, 0.2f, 0.2f, 150, 50).gameObject;
        showStars.Register = Tex("register", stars.transform, 0.4f, 0.2f, 150, 50).gameObject;
        showStars.Next = Tex("next", stars.transform, 0.6f, 0.2f, 150, 50).gameObject;
        showStars.Restart = Tex("restart", stars.transform, 0.8f, 0.2f, 150, 50).gameObject;
        // The Restart texture exists but starts hidden, unlike Menu, Register and Next.
        showStars.Restart.guiTexture.enabled = false;
        showStars.StarsParent = Obj("stars", stars.transform);
        // All three star textures share one point and start disabled.
        for (int i = 1; i <= 3; i++) Tex("stars_" + i, showStars.StarsParent.transform, 0.5f, 0.6f, 300, 100).enabled = false;
        showStars.TextParent = Obj("texts", stars.transform);
        // The failed and won texts share one place, and both start disabled.
        Text("failed", showStars.TextParent.transform, 0.5f, 0.8f, font, "Level failed").enabled = false;
        Text("won", showStars.TextParent.transform, 0.5f, 0.8f, font, "Level completed").enabled = false;

        Add<Fade>(Obj("Fade")).FadeTexture = new Texture { name = "black" };

        // One unit above the wagon. Each of its three power-up values is -50.
        var death = Add<Points>(Obj("DeathPoints", wagon.transform, 0, 1));
        death.MainCamera = camera.transform;
        death.MCamera = camera;
        death.textMesh = labelText;
        death.bIsPositive = false;
        death.PowerupPoints = new[] { -50, -50, -50 };

        // These three meshes are shared by every collectable, as both power-up and power-down
        // meshes.
        var meshes = new[] { new Mesh { name = "item_a" }, new Mesh { name = "item_b" }, new Mesh { name = "item_c" } };
        int item = 0;
        // Each of the 12 segments gets five items at 0.4 to 0.6 of its length, 60 items named
        // item_0 to item_59. The modulo closes the ring, so segment 11 runs back to track[0].
        for (int i = 0; i < track.Length; i++)
            foreach (float t in new[] { 0.4f, 0.45f, 0.5f, 0.55f, 0.6f })
            {
                Vector3 p = Vector3.Lerp(track[i], track[(i + 1) % track.Length], t);
                var g = Obj("item_" + item++, null, p.x, 0.4f, p.z);
                g.tag = "Collectable";
                var box = Add<BoxCollider>(g);
                box.isTrigger = true;
                Add<MeshRenderer>(g);
                Add<MeshFilter>(g).mesh = new Mesh();
                Add<AudioSource>(g);
                var c = Add<Collectable>(g);
                c.MainCamera = camera.transform;
                c.MCamera = camera;
                c.CollectParticle = particle;
                c.textMesh = labelText;
                c.powerUpMesh = c.powerDownMesh = meshes;
                // Each collectable gets its own array of 10, 20 and 30 points.
                c.PowerupPoints = new[] { 10, 20, 30 };
            }

        var ambient = Obj("ambient");
        Add<AudioSource>(ambient);
        Add<EmiterVolume>(ambient);

        // The speed zone sits at track[3], (0, 0, 10).
        Add<ChangeSpeed>(Zone("speed_zone", "ChangeSpeed", track[3])).Speed = 20;
        // The loop's box covers the track from point 8 to point 10, so OnTriggerStay blocks all through the loop.
        // It stops short of loop_end: a cart touching both would have each lean cut off by the next Block.
        var loop = Zone("loop_begin", "BeginLoop", track[8]).GetComponent<BoxCollider>();
        // track[8] is (-5, 0, -8.66), so depth is 10 - 8.66 = 1.34: how far the circle's bottom at
        // track[9] (0, 0, -10) lies beyond track[8].
        float depth = TrackRadius + track[8].z;
        // track[10] is (5, 0, -8.66), so the box is 10 wide and 2.34 deep. Its centre lies 5 along
        // x and 0.67 toward negative z from the zone, so it spans world x -5 to 5 and z -10.5 to
        // -8.16.
        loop.center = new Vector3((track[10].x - track[8].x) / 2, 0, -depth / 2);
        loop.size = new Vector3(track[10].x - track[8].x, 1, depth + 1);
        // The loop end keeps its collider's default size at track[11], (8.66, 0, -5).
        Zone("loop_end", "EndLoop", track[11]);
    }

    /// <summary>A trigger on the track that the cart's Move reacts to by its tag.</summary>
    public static GameObject Zone(string name, string tag, Vector3 at)
    {
        // Zones sit at the same height of 0.4 as the collectables.
        var zone = Obj(name, null, at.x, 0.4f, at.z);
        zone.tag = tag;
        Add<BoxCollider>(zone).isTrigger = true;
        return zone;
    }

    /// <summary>
    /// The GUITexture on the same object as the text gives a 400 by 60 pixel box, whose centre the
    /// tap command uses as the answer's screen point.
    /// </summary>
    static GameObject Answer(string name, Transform parent, float x, float y, Font font)
    {
        var t = Text(name, parent, x, y, font);
        var tex = Add<GUITexture>(t.gameObject);
        tex.pixelInset = new Rect(-200, -30, 400, 60);
        return t.gameObject;
    }
}
