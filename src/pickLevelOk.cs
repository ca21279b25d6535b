/*
 * Confirms the level choice: unless Locked, it slides the picker out, slides the loading screen in
 * and sets bLoading, and Update loads mLevel once that slide stops.
 */
using UnityEngine;

public class pickLevelOk : Touchable {
	
	
	GameObject mainMenuAnim;
	GameObject mGameObject;
	public static bool bLoading = false;
	public static int clickedLevelHelper = 1;
	/// <summary>
	/// Set by the pickLevel buttons; stays level_01 unless an unlocked level is picked.
	/// </summary>
	public static string mLevel = "level_01";
	
	public override void OnTouch()
	{
		OnMouseDown();
	}
	
	void OnMouseDown()
	{
		if (Locked)		return;
		mGameObject = GameObject.Find("/pick_level");
		if (mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;
		
		mGameObject = GameObject.Find("/loading_screen");
		if (mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;
		
		mainMenuAnim = GameObject.Find("/pick_level");
		mainMenuAnim.animation["move"].speed = -2.5f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");
		
		mainMenuAnim = GameObject.Find("/loading_screen");
		mainMenuAnim.animation.Play("move");
		bLoading = true;
	}

	// Update is called once per frame
	void Update () {
		// The chosen level loads once the loading screen has slid in.
		if (bLoading && !GameObject.Find("/loading_screen").animation.IsPlaying("move"))
			Application.LoadLevel(mLevel);
	}

	void Start () {
		// Static fields keep their values across scene loads, so each new picker scene resets
		// these; clickedLevelHelper is not reset here.
		bLoading = false;
		mLevel = "level_01";
	}
}
