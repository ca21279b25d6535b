/*
 * Main menu options entry: it slides the options panel in after the reversed main menu slide. It
 * then reloads statistics and lights the indicator for the saved control method.
 */
using UnityEngine;

public class MainMenuOptions : Touchable {

	GameObject mainMenuAnim;
	
	GameObject mGameObject;
	
	public override void OnTouch()
	{
		OnMouseDown ();
	}
	
	private void OnMouseDown()
	{
		mGameObject = GameObject.Find("/main_menu");
		if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;
		mGameObject = GameObject.Find("/options");
		if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;
		
		mainMenuAnim = GameObject.Find("/main_menu");
		mainMenuAnim.animation["move"].speed = -1.5f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");
		
		mainMenuAnim = GameObject.Find("/options");
		mainMenuAnim.animation.PlayQueued("move",QueueMode.CompleteOthers);
		
		
		
		
		// Reloading first makes ControlMethod reflect saved data before the indicators are chosen.
		Statistics.Load();
		// Any value other than device or button leaves both indicators as they were.
		if(Statistics.ControlMethod == "device")
		{
			mGameObject = GameObject.Find("/options/device_on");
			mGameObject.renderer.enabled = true;
			mGameObject = GameObject.Find("/options/button_on");
			mGameObject.renderer.enabled = false;
		}
		else if(Statistics.ControlMethod == "button")
		{
			mGameObject = GameObject.Find("/options/device_on");
			mGameObject.renderer.enabled = false;
			mGameObject = GameObject.Find("/options/button_on");
			mGameObject.renderer.enabled = true;
		}
	}
}
