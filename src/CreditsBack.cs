/*
 * Back button on the credits panel: it slides the credits away, brings the main menu back and
 * stops the credits scroll.
 */
using UnityEngine;

public class CreditsBack : Touchable {
	public CreditsScroll CreditsList;

	GameObject mainMenuAnim;

	GameObject mGameObject;

	void Awake()
	{
		// Marks this as a back control, so InputManager plays the back sound.
		Back = true;
	}

	public override void OnTouch()
	{
		OnMouseDown ();
	}
	
	private void OnMouseDown()
	{
		// This runs before the guards below, so the list rewinds even when the touch is then
		// ignored.
		CreditsList.Reset();

		mGameObject = GameObject.Find("/main_menu");
		if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;
			
		mGameObject = GameObject.Find("/credits");
		if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;

		mainMenuAnim = GameObject.Find("/credits");
		mainMenuAnim.animation["move"].speed = -1.5f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");
		
		mainMenuAnim = GameObject.Find("/main_menu");
		mainMenuAnim.animation.PlayQueued("move",QueueMode.CompleteOthers);

		// Clearing this makes CreditsScroll.Update stop moving the list.
		animationListener.CreditsEnabled = false;
	}
}
