/*
 * Main menu credits entry: it reverses the main menu slide at double speed from its last frame,
 * then queues the credits slide. The touch is ignored while either slide is past 0.5 seconds.
 */
using UnityEngine;

public class MainMenuCredits : Touchable {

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

		mGameObject = GameObject.Find("/credits");
		if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;


		mainMenuAnim = GameObject.Find("/main_menu");
		mainMenuAnim.animation["move"].speed = -2f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");
		
		mainMenuAnim = GameObject.Find("/credits");
		mainMenuAnim.animation.PlayQueued("move",QueueMode.CompleteOthers);

		// Lets CreditsScroll.Update start moving the list.
		animationListener.CreditsEnabled = true;
	}

}
