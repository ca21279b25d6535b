/*
 * Main menu new game entry: the touch is routed to one of two panels depending on saved state,
 * using the same guard, reverse and queue sequence on each path.
 */
using UnityEngine;

public class MainMenuNewGame : Touchable {

	GameObject mainMenuAnim;
	
	GameObject mGameObject;
	
	public override void OnTouch()
	{
		OnMouseDown ();
	}
	
	private void OnMouseDown()
	{
		// When neither FirstUse nor Reseted is set, the new_game_info panel opens. Otherwise the
		// touch goes straight to the new_game panel.
		if (!Statistics.FirstUse && !Statistics.Reseted)
		{
			mGameObject = GameObject.Find("/main_menu");
			if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
				return;
			
			mGameObject = GameObject.Find("/new_game_info");
			if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
				return;
			
			mainMenuAnim = GameObject.Find("/main_menu");
			mainMenuAnim.animation["move"].speed = -1.5f;
			mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
			mainMenuAnim.animation.Play("move");
			
			mainMenuAnim = GameObject.Find("/new_game_info");
			mainMenuAnim.animation.PlayQueued("move",QueueMode.CompleteOthers);
			
		}
		else
		{
			mGameObject = GameObject.Find("/main_menu");
			if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
				return;
			mGameObject = GameObject.Find("/new_game");
			if(mGameObject.animation.IsPlaying("move") && mGameObject.animation["move"].time >= 0.5f)
				return;

			mainMenuAnim = GameObject.Find("/main_menu");
			mainMenuAnim.animation["move"].speed = -1.5f;
			mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
			mainMenuAnim.animation.Play("move");
			
			mainMenuAnim = GameObject.Find("/new_game");
			// The name is read before Statistics.Reset, so the field shows the name stored before
			// the reset.
			newGameGui.text = Statistics.PlayerName;
			Statistics.Reset();
			// Cleared after the reset, so a later tap takes the first branch as long as Reseted is
			// false.
			Statistics.FirstUse = false;
			mainMenuAnim.animation.PlayQueued("move",QueueMode.CompleteOthers);
		}
	}

}
