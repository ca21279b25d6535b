/*
 * Back button on the extras panel. Unless either panel's move animation has run past 0.5 seconds,
 * it plays the extras slide in reverse at normal speed from its end. It then queues the main menu
 * slide to run once that object's other animations finish.
 */
using UnityEngine;

public class ExtrasBack : Touchable {

	GameObject mainMenuAnim;
	
	GameObject mGameObject;
	
	
	void Awake()
	{
		Back = true;
	}
	public override void OnTouch()
	{
		OnMouseDown ();
	}
	
	private void OnMouseDown()
	{
		mGameObject = GameObject.Find("/main_menu");
		if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;
		
		mGameObject = GameObject.Find("/extras");
		if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;
		
		mainMenuAnim = GameObject.Find("/extras");
		mainMenuAnim.animation["move"].speed = -1f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");
		
		mainMenuAnim = GameObject.Find("/main_menu");
		mainMenuAnim.animation.PlayQueued("move", QueueMode.CompleteOthers);
	}
}
