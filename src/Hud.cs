/*
 * Runs the in-game heads-up display: it fills the score, question, powerup and item counters,
 * briefly highlights the score when it changes, and shows or hides the display and its three
 * steering buttons. The first instance registers itself in Awake as _self, and the static Show and
 * Hide methods act on that instance's children, so they depend on Awake having run. Each frame
 * Update copies values from Statistics, Collectable and the static Powerups counter. OnPause
 * switches the Wagon's Move component between running and paused and hides or shows everything to
 * match.
 */
using UnityEngine;

public class Hud : MonoBehaviour 
{

    /// <summary>
    /// Set by the first Awake; the static Show and Hide methods dereference it.
    /// </summary>
    static Hud _self = null;
    private static Move mMove = null;

    public int buttonSize = 60;
    private static int BOTTOM_MARGIN = 60;
    
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject jumpButton;
    public GameObject pauseButton;
    public GameObject pointsTextField;
    public GameObject questionTextField;
    public GameObject powerupsTextField;
    public GameObject nextQuestionTextField;
    
    public GUIText[] PointsStyledTexts;
    public Color NormalColor;
    public Color UpdatedColor;
    public GUIStyle PointsStyle = new GUIStyle();
    private GUIStyle TextStyle;
    private Vector2 PointsSize;
    private static bool bHiden = false;
    /// <summary>
    /// Seconds left in the score highlight: set to 1 on a score change, counted down in Update and
    /// reset to 0 once it runs out.
    /// </summary>
    private float fUpdatedScoreTimer = 0.0f;

    public static int Powerups = 0;

    static GUIStyle pStyle;
    public Font smallHudFont;
    public Font regularHudFont;
    public Font largeHudFont;
    
    public Font smallPointsFont;
    public Font regularPointsFont;
    public Font largePointsFont;
    public Font HugePointsFont;

    Font defaultPointsFont;
    Font UpdatedPointsFont;

    static Vector2 vPSize = new Vector2(0.0f, 0.0f);
    public static bool Hiden { get { return bHiden; } }

    public static Vector2 GetPointsSize() { return vPSize; }
    public static GUIStyle GetPointsStyle() { return pStyle; }
    public static Vector3 PointsTextPosition;

    // Use this for initialization
    void Awake()
    {
        leftButton.active = false;
        rightButton.active = false;
        jumpButton.active = false;

        // Must be the first instance of this script
        if (_self == null) 
        {
            _self = this;
        }
        else 
        {
            Debug.LogError("_self already set!");
        }

        // Widest expected score/total text, measured so PointsSize covers the largest value
        // PointsStyle will draw.
        GUIContent c = new GUIContent("99999/99999");
        PointsSize = PointsStyle.CalcSize(c);

        HideHud();

        // The normal score color is read from the points font's material, which Update recolors
        // later, so it must be captured before any highlight runs.
        NormalColor = PointsStyle.font.material.color;
        TextStyle = new GUIStyle(PointsStyle);
        TextStyle.normal.textColor = PointsStyle.font.material.color;

        Powerups = 0;

        SetFontSize();

        // Five-digit placeholder so vPSize measures a full-width score; Update replaces it with
        // the real score on its first frame.
        pointsTextField.guiText.text = "99999";

        GUIStyle style = new GUIStyle();
        style.font = pointsTextField.guiText.font;
        defaultPointsFont = pointsTextField.guiText.font;
        pStyle = style;
        vPSize = style.CalcSize(new GUIContent(pointsTextField.guiText.text));

        PointsTextPosition = pointsTextField.transform.position;
    }

    /// <summary>
    /// Chooses fonts by screen width. At most 480 pixels gets the small fonts and the regular
    /// highlight font. At least 1024 gets the large fonts and the huge highlight font. In between
    /// no fonts change, and the highlight font stays largePointsFont; an 800-pixel screen, for
    /// example, matches neither branch.
    /// </summary>
    void SetFontSize()
    {
        GUIText[] texts = this.GetComponentsInChildren<GUIText>();

        UpdatedPointsFont = largePointsFont;

        if (Screen.width <= 480)
        {
            foreach (GUIText t in texts)
            {
                t.font = smallHudFont;
            }
            if (PointsStyledTexts.Length > 0)
            {
                foreach (GUIText pt in PointsStyledTexts)
                {
                    pt.font = smallPointsFont;
                }
            }
            UpdatedPointsFont = regularPointsFont;
        }
        if (Screen.width >= 1024)
        {
            foreach (GUIText t in texts)
            {
                t.font = largeHudFont;
            }
            if (PointsStyledTexts.Length > 0)
            {
                foreach (GUIText pt in PointsStyledTexts)
                {
                    pt.font = largePointsFont;
                }
            }
            UpdatedPointsFont = HugePointsFont;
        }
    }

    void Start()
    {
        GameObject obj = GameObject.Find("Wagon");
        mMove = obj.GetComponent<Move>();
    }

    // Update is called once per frame
    void Update()
    {
        pointsTextField.GetComponent<GUIText>().text = Statistics.GetScore().ToString();
        // Shows three minus the answered count, so 1 answered shows 2.
        questionTextField.GetComponent<GUIText>().text = (3 - Statistics.AnswerdQuestions).ToString();
        powerupsTextField.GetComponent<GUIText>().text = Powerups.ToString();
        nextQuestionTextField.GetComponent<GUIText>().text = Collectable.ItemsPerQuestion.ToString();


        if (fUpdatedScoreTimer > 0.0f)
        {
            fUpdatedScoreTimer -= Time.deltaTime;
        }
        else
        {
            fUpdatedScoreTimer = 0.0f;
        }

        // A score change restarts the highlight at one second; clearing the flag consumes the
        // change so later frames do not restart it.
        if (Statistics.IsUpdated)
        {
            fUpdatedScoreTimer = 1.0f;
            Statistics.IsUpdated = false;
        }

        // The larger font lasts only while the timer is above 0.95, about the first three frames
        // at 60 frames per second.
        if (fUpdatedScoreTimer > 0.95f)
        {
            pointsTextField.guiText.font = UpdatedPointsFont;
        }
        else
        {
            pointsTextField.guiText.font = defaultPointsFont;
        }

        // The highlight color lasts the full second and is written to both PointsStyle and the
        // points font's material, which the GUIText draws with.
        if (fUpdatedScoreTimer > 0.0f)
        {
            PointsStyle.normal.textColor = UpdatedColor;
            pointsTextField.guiText.font.material.color = UpdatedColor;
        }
        else
        {
            PointsStyle.normal.textColor = NormalColor;
            pointsTextField.guiText.font.material.color = NormalColor;
        }
    }

    public static void ShowAll()
    {
        ShowSteeringButtons();
        ShowHud();
    }

    public static void HideAll()
    {
        HideSteeringButtons();
        HideHud();
    }

    public static void ShowSteeringButtons()
    {
        if (Statistics.ControlMethod == "device")        return;
        _self.leftButton.active     = true;
        _self.rightButton.active    = true;
        _self.jumpButton.active     = true;
    }
    public static void HideSteeringButtons()
    {
        _self.leftButton.active     = false;
        _self.rightButton.active    = false;
        _self.jumpButton.active     = false;
    }

    public static void HideHud()
    {
        // Disables renderers instead of deactivating objects; GetComponentsInChildren skips
        // inactive objects by default, so steering buttons deactivated earlier are left as they
        // are.
        GUITexture[] textures = _self.gameObject.GetComponentsInChildren<GUITexture>();
        foreach (GUITexture texture in textures)
        {
            texture.enabled = false;
        }

        GUIText[] guiTexts = _self.gameObject.GetComponentsInChildren<GUIText>();
        foreach (GUIText gtext in guiTexts)
        {
            gtext.enabled = false;
        }
        bHiden = true;
    }
    public static void ShowHud()
    {
        GUITexture[] textures = _self.gameObject.GetComponentsInChildren<GUITexture>();
        foreach (GUITexture texture in textures)
        {
            texture.enabled = true;
        }
        
        GUIText[] guiTexts = _self.gameObject.GetComponentsInChildren<GUIText>();
        foreach (GUIText gtext in guiTexts)
        {
            gtext.enabled = true;
        }
        bHiden = false;
    }

    public static void OnPause()
    {
        // When already paused this resumes and shows everything; otherwise it asks Move to pause
        // and hides the HUD only if IsPaused then reports the pause.
        if (mMove.IsPaused)
        {
            mMove.Run();
            ShowAll();
            return;
        }
        mMove.Pause();

        if (mMove.IsPaused) 
        {
            HideAll();
        }
    }
}
