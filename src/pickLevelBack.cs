/*
 * Back button of the level picker: it plays the picker's slide in reverse and brings back the main
 * menu, or the newsletter confirmation panel when MainMenuContinue.mContinue is false.
 */
using UnityEngine;

public class pickLevelBack : Touchable{
	
	GameObject mainMenuAnim;
	GameObject mGameObject;

	void Awake()
	{
		Back = true;
	}

	void OnMouseDown()
	{
		mGameObject = GameObject.Find("/pick_level");
		// Ignores clicks while either panel's animation is past its first half second.
		if (mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;
		
		if (MainMenuContinue.mContinue)
		{			
			mGameObject = GameObject.Find("/main_menu");
		}
		else
		{
			mGameObject = GameObject.Find("/newsletter_confirm");
		}
		
		if (mGameObject.animation.IsPlaying("Take 001") && mGameObject.animation["Take 001"].time >= 0.5f)
			return;
		
		mainMenuAnim = GameObject.Find("/pick_level");
		// A negative speed starting from the clip's end plays it backwards at 2.5 times speed, so
		// a one-second clip reverses in 0.4 seconds.
		mainMenuAnim.animation["move"].speed = -2.5f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");
		
		if (MainMenuContinue.mContinue)
		{
			mainMenuAnim = GameObject.Find("/main_menu");
			mainMenuAnim.
			animation.PlayQueued("move", QueueMode.PlayNow);
		}
		else
		{
			mainMenuAnim = GameObject.Find("/newsletter_confirm");
			mainMenuAnim.
				animation.PlayQueued("Take 001", QueueMode.PlayNow);
		}
	}
	
	public override void OnTouch()
	{
		OnMouseDown();
	}
}
