/*
 * Slides the pause panel in and out and handles its Resume, Restart and Quit buttons. OnShow and
 * OnHide only set static flags; Update then moves the panel along y over about one second and
 * recomputes the button rectangles when it stops. Button touches are read only while Move is
 * paused and IsPause is set, and any button clears IsPause and plays the click sound.
 */
using UnityEngine;

public class ShowPause : MonoBehaviour 
{

    Rect ResumeRect;
    Rect RestartRect;
    Rect QuitRect;
    public GameObject Resume;
    public GameObject Restart;
    public GameObject Quit;
    public static bool IsPause = false;
    private static bool bShow = false;
    private static bool bHide = false;
    private float fTimer = 0.0f;

	// Use this for initialization
	void Awake () 
    {
        // Starts at y 1.3, the hidden end of the slide.
        transform.position = new Vector3(0.0f,1.3f,0.0f);
        InitButtons();
	}

    public static void OnShow()
    {
        
        IsPause = true;
        bShow = true;
        bHide = false;
    }

    public static void OnHide() 
    {
        Hud.OnPause();
        bHide = true;
        bShow = false;
        IsPause = false;
    }

	// Update is called once per frame
	void Update () 
    {
        if (!bHide && bShow)
        {
            fTimer += Time.deltaTime;
            // Lerp clamps its fraction to 0..1, so the slide takes one second and y hits the end
            // value exactly once fTimer reaches 1, which the equality test waits for.
            float y = Mathf.Lerp(1.3f, 0.0f, fTimer);
            Vector3 v3 = transform.position;
            v3.y = y;
            transform.position = v3;

            if (y == 0.0f)
            {
                bShow = false;
                fTimer = 0.0f;
                // Rectangles come from the textures' current screen positions, so they are
                // recomputed after every slide.
                InitButtons();
            }
        }

        if (!bShow && bHide)
        {
            fTimer += Time.deltaTime;
            float y = Mathf.Lerp(0.0f, 1.3f, fTimer);
            Vector3 v3 = transform.position;
            v3.y = y;
            transform.position = v3;

            if (y == 1.3f)
            {
                bHide = false;
                fTimer = 0.0f;
                InitButtons();
            }
        }

        UpdateInput();
	}

    void UpdateInput()
    {
        // Touches matter only while the Wagon's Move is paused and IsPause is set; without a Move
        // component only the IsPause test applies.
        if (GameObject.Find("Wagon").GetComponent<Move>())
        {
            if (GameObject.Find("Wagon").GetComponent<Move>().IsPaused == false)
            {
                return;
            }
        }

        if(IsPause == false)
        { 
            return;
        }

        bool bResume = false;
        bool bRestart = false;
        bool bQuit = false;
        foreach (Touch touch in Input.touches)
        {
            if (ResumeRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                bResume = true;
            }

            if (RestartRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                bRestart = true;
            }

            if (QuitRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                bQuit = true;
            }
        }

        // Quit saves statistics and removes the Wagon and Main Camera before loading the main
        // menu.
        if (bQuit == true)
        {
            Statistics.Save();
            Destroy(GameObject.Find("Wagon"));
            Destroy(GameObject.Find("Main Camera"));
            Application.LoadLevel("main_menu");
        }

        if (bResume == true)
        {
            // OnHide calls Hud.OnPause, which restarts Move and shows the HUD, then starts the
            // slide out.
            OnHide();
        }

        if (bRestart == true)
        {
            Destroy(GameObject.Find("Wagon"));
            Destroy(GameObject.Find("Main Camera"));

            // Reloads the scene for levels 1 to 4; any other number loads nothing.
            switch (Statistics.GetLevel())
            {
                case 1:
                    Application.LoadLevel("level_01");
                    break;
                case 2:
                    Application.LoadLevel("level_02");
                    break;
                case 3:
                    Application.LoadLevel("level_03");
                    break;
                case 4:
                    Application.LoadLevel("level_04");
                    break;
            }
        }

        if (bQuit || bResume || bRestart)
        {
            // Clearing IsPause keeps the buttons from firing again on later frames.
            IsPause = false;
            CartAnimations.Audio.MenuClick.Play();
        }
    }

    void InitButtons() 
    {
            ResumeRect = Resume.GetComponent<GUITexture>().GetScreenRect();
            ResumeRect.Set(ResumeRect.x - ResumeRect.width / 4, ResumeRect.y - ResumeRect.height / 4, ResumeRect.width * 1.5f, ResumeRect.height * 1.5f);

            RestartRect = Restart.GetComponent<GUITexture>().GetScreenRect();
            RestartRect.Set(RestartRect.x - RestartRect.width / 4, RestartRect.y - RestartRect.height / 4, RestartRect.width * 1.5f, RestartRect.height * 1.5f);

            QuitRect = Quit.GetComponent<GUITexture>().GetScreenRect();
            QuitRect.Set(QuitRect.x - QuitRect.width / 4, QuitRect.y - QuitRect.height / 4, QuitRect.width * 1.5f, QuitRect.height * 1.5f);
    }
}
