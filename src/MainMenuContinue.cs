/*
 * Main menu continue entry: it plays the main menu slide in reverse at 1.5 times speed, queues the
 * level picker slide, then asks the picker to show and loads saved statistics.
 */
using UnityEngine;

public class MainMenuContinue : Touchable {
	
	public static bool mContinue = false;
	GameObject mainMenuAnim;
	
	GameObject mGameObject;

	public override void OnTouch()
	{
		OnMouseDown ();
	}
	
	private void OnMouseDown()
	{
		// This is set before the guards, so it stays true even if the touch is then ignored.
		mContinue = true;
		
		mGameObject = GameObject.Find("/main_menu");
		if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;
		mGameObject = GameObject.Find("/pick_level");
		if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
			return;
		
		mainMenuAnim = GameObject.Find("/main_menu");
		mainMenuAnim.animation["move"].speed = -1.5f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");

		mainMenuAnim = GameObject.Find("/pick_level");
		mainMenuAnim.animation.PlayQueued("move",QueueMode.CompleteOthers);
	

		pickLevel01.Show();
		Statistics.Load();

		print(Statistics.Character);
	}
}
