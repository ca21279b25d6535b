using UnityEngine;

/// <summary>
/// Slides the main menu out and the tutorial in at double speed.
/// </summary>
public class MainMenuTutorial : Touchable {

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
		mGameObject = GameObject.Find("/tutorial");
		if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;

		mainMenuAnim = GameObject.Find("/main_menu");
		mainMenuAnim.animation["move"].speed = -2f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");
		
		mainMenuAnim = GameObject.Find("/tutorial");
		mainMenuAnim.animation.PlayQueued("move",QueueMode.CompleteOthers);
	}
}
