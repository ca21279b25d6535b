/*
 * A collectable pickup that can be collected, gives its points to the score, and respawns. When
 * OnCollect runs, the pickup hides itself and turns off its collider, then plays its own particle
 * copy and sound. LateUpdate then moves a floating points label over three phases: it rises and
 * fades, flies to the HUD score position, then hides. The points are added once, when the label
 * reaches that position. Start sizes the label to match the HUD text, and NextMesh moves to the
 * next point value and mesh. The static activeAudio field is shared by all pickups.
 */
using UnityEngine;

public class Collectable : MonoBehaviour {
    /// <summary>
    /// Counts up seconds while the pickup is hidden or has its collider off, and goes back to zero
    /// on respawn.
    /// </summary>
    private float fRespawnTimer;
    public int iPoints = 10;
    public bool bIsPositive = true;
    public Transform MainCamera;
    public Camera MCamera;
    public ParticleSystem CollectParticle;
    private ParticleSystem MyParticle;
    public TextMesh textMesh;
    private TextMesh MyTextMesh;
    private Color TextMaterialColor;
    public float fRespawnTime = 0.5f;
    private bool IsCollected;
    private bool bPointsAdded;
    /// <summary>
    /// Seconds since collection, which set the label phase: below 0.5 the label rises, below 1.5 it
    /// flies, and after that it is hidden; a collected pickup respawns only once this reaches 1.5.
    /// </summary>
    private float fCountDownTimer;
    public Mesh[] powerUpMesh;
    public Mesh[] powerDownMesh;
    public bool changeMesh;
    private Statistics statistics;
	/// <summary>
	/// One sound for all instances: OnCollect stops the clip still playing before it plays its own,
	/// so quick pickups don't overlap.
	/// </summary>
	private static AudioSource activeAudio; 
    private Vector3 vDefaultFontSize = Vector3.zero;
    /// <summary>
    /// Starts at -1 because NextMesh increments before use, so the first call from Start uses index
    /// 0.
    /// </summary>
    private int CurrentMesh = -1;
    public static int ItemsPerQuestion = 40;

    private int CurrentPoints = -1;
    /// <summary>
    /// Each NextMesh call moves to the next entry and copies it into iPoints.
    /// </summary>
    public int[] PowerupPoints = new int[3];

    private void Awake()
    {

        // Each pickup gets its own particle and label copies, so several labels can animate at the
        // same time.
        MyParticle = Instantiate(CollectParticle, transform.position, transform.rotation) as ParticleSystem;
        MyTextMesh = Instantiate(textMesh, transform.position, transform.rotation) as TextMesh;

        // The label's base color is saved here; later code changes only its alpha.
        TextMaterialColor = MyTextMesh.renderer.material.GetColor("_Color");

        vDefaultFontSize = MyTextMesh.transform.localScale;

        statistics = GameObject.Find("Main Camera").GetComponent<Statistics>();
    }

    public Vector3 GoalSCreenCoordinates = Vector3.zero;
    private Vector3 ownScreenSize = Vector3.zero;
    private Vector2 aimSize = Vector3.zero;
    private GUIStyle style;
    // Use this for initialization
    void Start()
    {
        // NextMesh measures text with this style, so it has to be set before NextMesh is called.
        style = Hud.GetPointsStyle();

        NextMesh();

        TextMaterialColor.a = 0;
        MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);

        // The camera pose is saved, and the camera is reset to the origin facing +Z. This lets the
        // label be placed at the screen centre, 22 units past the near plane, the same depth the
        // fly target uses. It is measured there, and the pose is restored afterwards.
        Quaternion cameraRotationSave = MainCamera.rotation;
        Vector3 cameraPosSave = MainCamera.position;

        MainCamera.position = Vector3.zero;
        MainCamera.LookAt(MainCamera.position + Vector3.forward);
        MyTextMesh.transform.rotation = MainCamera.rotation;
        MyTextMesh.transform.position = MainCamera.position + MCamera.transform.forward * 6;
        MyTextMesh.transform.position = MCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f,
                                                                                       MCamera.nearClipPlane + 22));


        // The label's scale after this call becomes the default size that the animation and
        // respawn use.
        CalculateWorldScale();

        vDefaultFontSize = MyTextMesh.transform.localScale;

        MainCamera.rotation = cameraRotationSave;
        MainCamera.position = cameraPosSave;

        gameObject.audio.volume = Statistics.SFXVolume;
    }

    /// <summary>
    /// Reads the next point value and sets the label text, with a "+" prefix when bIsPositive. It
    /// records the width of "+points" for the fly target, then swaps the mesh. For example, with
    /// three meshes the index goes 3→0.
    /// </summary>
    public void NextMesh()
    {
        CurrentMesh++;
        CurrentPoints++;

        iPoints = PowerupPoints[CurrentPoints];
        MyTextMesh.text = iPoints.ToString();
        ownScreenSize = style.CalcSize(new GUIContent("+" + iPoints));

        if (bIsPositive)
        {
            MyTextMesh.text = "+" + MyTextMesh.text;
        }

        if (bIsPositive)
        {
            if (powerUpMesh.Length <= CurrentMesh)
            {
                CurrentMesh = 0;
            }

            if (powerUpMesh != null && powerUpMesh.Length > CurrentMesh)
            {
                // The old mesh is cleared and replaced with a copy instantiated from the array
                // entry.
                gameObject.GetComponent<MeshFilter>().mesh.Clear();
                gameObject.GetComponent<MeshFilter>().mesh = Instantiate(powerUpMesh[CurrentMesh]) as Mesh;
            }
        }
        else
        {
            if (powerDownMesh.Length <= CurrentMesh)
            {
                CurrentMesh = 0;
            }

            if (powerDownMesh != null && powerDownMesh.Length > CurrentMesh)
            {
                gameObject.GetComponent<MeshFilter>().mesh.Clear();
                gameObject.GetComponent<MeshFilter>().mesh = Instantiate(powerDownMesh[CurrentMesh]) as Mesh;
            }
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Setting changeMesh runs NextMesh once, on the next LateUpdate, and then clears the flag.
        if (changeMesh)
        {
            NextMesh();
            changeMesh = false;
        }

        // Hidden or non-collidable means collected; the timer counts toward respawn, which waits
        // until the label has flown to the score.
        if (!gameObject.renderer.enabled || !gameObject.collider.enabled)
        {
            fRespawnTimer += Time.deltaTime;

            // A pickup that was never collected respawns once fRespawnTime has passed. A collected
            // one also waits for the label to finish: with 0.5 it waits about 1.5 s.
            if (fRespawnTimer > fRespawnTime && (!IsCollected || fCountDownTimer >= 1.5f))
            {
                fRespawnTimer = 0.0f;

                gameObject.renderer.enabled = true;
                gameObject.collider.enabled = true;

                IsCollected = false;
                fCountDownTimer = 0.0f;

                // The label goes back to the pickup at its default size, fully transparent.
                MyTextMesh.transform.position = transform.position;
                MyTextMesh.transform.localScale = vDefaultFontSize;

                TextMaterialColor.a = 0;
                MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);

                bPointsAdded = false;
            }
        }

        if (IsCollected)
        {
            // Zero only on the first collected frame, before the first increment, so the label
            // becomes opaque once.
            if (fCountDownTimer == 0.0f)
            {
                TextMaterialColor.a = 1;
                MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);
            }

            fCountDownTimer += Time.deltaTime;

            // Rise phase: the label is parented to the camera and scales from half size to 0.75 of
            // default by t=0.5. It rises from 1 to 2 units above the pickup, and its alpha drops
            // from 1 to 0.5.
            if (fCountDownTimer < 0.5f)
            {
                MyTextMesh.transform.parent = MainCamera;
                MyTextMesh.transform.localScale = (vDefaultFontSize / 2) + ((vDefaultFontSize / 2) * fCountDownTimer);
                MyTextMesh.transform.position = this.transform.position + (Vector3.up) + Vector3.up * fCountDownTimer * 2.0f;

                MyTextMesh.transform.rotation = MainCamera.transform.rotation;

                TextMaterialColor.a = 1.0f - Mathf.Clamp01(fCountDownTimer);
                MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);
            }
            else if (fCountDownTimer < 1.5f)
            {
                // The target is worked out again each frame. X is the HUD fraction of the screen
                // width, plus half this label's width and half the current score text's width. Y
                // is the HUD height minus half the HUD text height.
                Vector3 curSize = style.CalcSize(new GUIContent(Statistics.GetScore().ToString()));
                GoalSCreenCoordinates = MCamera.ScreenToWorldPoint(new Vector3((Screen.width * Hud.PointsTextPosition.x + (ownScreenSize.x / 2) + (curSize.x / 2)),
                                                                                      (Screen.height * Hud.PointsTextPosition.y - (aimSize.y / 2)),
                                                                                      MCamera.nearClipPlane + 22));

                // Frame-rate-independent easing: at 60 fps this is 1−e^(−0.333) ≈ 0.28 of the
                // remaining distance per frame.
                float dampingFactor = 1.0f - Mathf.Exp(-20.0f * Time.deltaTime);


                // Within 0.1 world units the label snaps to the target, and bPointsAdded makes
                // sure the points are added only once.
                if ((GoalSCreenCoordinates - MyTextMesh.transform.position).magnitude < 0.1f)
                {
                    MyTextMesh.transform.position = GoalSCreenCoordinates;

                    if (!bPointsAdded)
                    {
                        statistics.AddPoints(iPoints);


                        // Non-negative points raise the shared Powerups counter, and negative
                        // points lower it.
                        if (iPoints >= 0)
                        {
                            Hud.Powerups++;
                        }
                        else
                        {
                            Hud.Powerups--;
                        }

                        bPointsAdded = true;

                        // Only an exact match resets the counter and shows the question.
                        if (Hud.Powerups == ItemsPerQuestion)
                        {
                            Hud.Powerups = 0;
                            ShowQuestion.OnShow();
                        }
                    }
                }
                else
                {
                    MyTextMesh.transform.position = Vector3.Lerp(MyTextMesh.transform.position,
                                                                 GoalSCreenCoordinates,
                                                                 dampingFactor);
                }

                // While the label is larger than default it shrinks by half the default size times
                // t each frame, then is clamped to default.
                if (MyTextMesh.transform.localScale.x > vDefaultFontSize.x)
                {
                    MyTextMesh.transform.localScale -= ((vDefaultFontSize / 2) * fCountDownTimer);
                }
                else
                {
                    MyTextMesh.transform.localScale = vDefaultFontSize;
                }

                MyTextMesh.transform.rotation = MainCamera.transform.rotation;

                // Between 0.5 and 1 s the alpha equals t, and from 1 s on the label is fully
                // opaque.
                TextMaterialColor.a = Mathf.Clamp01(fCountDownTimer);
                MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);
            }
            else
            {
                // The label is detached and hidden until the respawn code resets it.
                MyTextMesh.transform.parent = null;

                TextMaterialColor.a = 0.0f;
                MyTextMesh.renderer.material.SetColor("_Color", TextMaterialColor);
            }
        }
    }

    /// <summary>
    /// For example, if the HUD text is 40 px tall and the label is 20 px and 1 unit tall, the
    /// wanted height is 2 units, so the scale doubles. A gap of 2 px or less leaves the scale as it
    /// is.
    /// </summary>
    private void CalculateWorldScale()
    {
        aimSize = Hud.GetPointsSize();
        float fTargetHeightOnScreen = Mathf.RoundToInt(aimSize.y);
        Vector3 myPosDown = MainCamera.camera.WorldToScreenPoint(MyTextMesh.renderer.bounds.min);
        Vector3 myPosUp = MainCamera.camera.WorldToScreenPoint(MyTextMesh.renderer.bounds.max);
        float fMyHeightOnScreen = Mathf.RoundToInt(myPosUp.y - myPosDown.y);
        float worldMyHeight = MyTextMesh.renderer.bounds.max.y - MyTextMesh.renderer.bounds.min.y;
        float desiredWorldHeight = (fTargetHeightOnScreen * worldMyHeight) / fMyHeightOnScreen;

        if (Mathf.Abs(fTargetHeightOnScreen - fMyHeightOnScreen) > 2)
        {
            MyTextMesh.transform.localScale *= (desiredWorldHeight / worldMyHeight);
        }
    }

    // collect to gain points
    public void OnCollect()
    {
        // LateUpdate treats a hidden renderer or disabled collider as the collected state and
        // starts the respawn timer.
        gameObject.renderer.enabled = false;
        gameObject.collider.enabled = false;

        // Sound plays only when a particle copy exists.
        if (MyParticle != null)
        {
            MyParticle.Play();
            if(activeAudio !=null){
				activeAudio.Stop();
			}
			activeAudio = transform.gameObject.audio;
            activeAudio.Play();
        }

        IsCollected = true;
    }
}
