/*
 * Draws a full-screen black overlay through static state. StartFadeOut raises alpha from 0 to 1
 * over the given time, and Update then starts a 2-second fade-in back to 0 on its own. Both fades
 * share one static timer, which each start resets.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{
    public Texture FadeTexture;

    private float alpha = 1.0f;

    private static bool bIsFadeIn = false;
    private static bool bIsFadeOut = false;

    private static float fOutTime = 0.0f;

    private static float fInTime = 0.0f;

    private static float timer = 0.0f;

    public static bool IsFadeIn
    {
        get { return bIsFadeIn; }
    }

    public static bool IsFadeOut
    {
        get { return bIsFadeOut; }
    }

    // Use this for initialization
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        timer += Time.deltaTime;

        if (bIsFadeOut)
        {
            if (timer <= fOutTime)
            {
                // For example, with fOutTime 2 and timer 0.5, alpha is 0.25.
                alpha = (timer / fOutTime);
            }
            else
            {
                alpha = 1.0f;
                timer = 0.0f;
                bIsFadeOut = false;

                // When the fade-out ends it goes straight into the fade-in, and StartFadeIn resets
                // the timer again.
                StartFadeIn(2.0f);
            }
        }

        if (bIsFadeIn)
        {
            if (timer <= fInTime)
            {
                // For example, with fInTime 2 and timer 0.5, alpha is 0.75.
                alpha = 1.0f - (timer / fInTime);
            }
            else
            {
                alpha = 0.0f;
                timer = 0.0f;
                bIsFadeIn = false;
            }
        }
    }

    public static void StartFadeOut(float time)
    {
        fOutTime = time;
        bIsFadeOut = true;
        timer = 0.0f;
    }

    public static void StartFadeIn(float time)
    {
        fInTime = time;
        bIsFadeIn = true;
        timer = 0.0f;
    }

    private void OnGUI()
    {
        if (!bIsFadeOut && !bIsFadeIn)
        {
            return;
        }

        // A black tint using the clamped alpha, stretched over the whole screen.
        GUI.color = new Color(0.0f, 0.0f, 0.0f, Mathf.Clamp01(alpha));
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);
    }
}
