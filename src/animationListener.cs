using UnityEngine;

/// <summary>
/// Sits on the credits panel. CreditsEnabled is set by the menu scripts while credits are open;
/// isAnimation stays true while the panel's slide plays, so the credits list holds still.
/// </summary>
public class animationListener : MonoBehaviour {
	public static bool CreditsEnabled = false;
	public static bool isAnimation = false;

	// Update is called once per frame
	void Update () {
		isAnimation = animation.isPlaying;
	}
}
