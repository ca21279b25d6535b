/*
 * Confirms the name typed on the new-game screen and moves on to character selection. A touch with
 * an empty name enables the renderer of the button's first child and stops there. Otherwise that
 * renderer is hidden, the new-game panel plays its move clip backwards while the pick-character
 * panel plays it forwards, and the name plus a default character are written to Statistics.
 * Character 1 is placed on the /Characters anchor and flagged as showing, so the pickCharacter
 * buttons start from a consistent state.
 */
using UnityEngine;

/* Main class named newGameOK which is a subclass from Touchable.
 */
public class newGameOK : Touchable
{
	GameObject mainMenuAnim;
	GameObject mGameObject;

	public override void OnTouch() {
        if (newGameGui.text == string.Empty)
        {
            // The first child is visible only while the name is empty, and hidden again once a
            // name exists.
            transform.GetChild(0).renderer.enabled = true;
            return;
        }
        else
        {
            transform.GetChild(0).renderer.enabled = false;
        }

		OnMouseDown();
	}
	
	void OnMouseDown()
	{
        // Repeated here because Unity can also send OnMouseDown straight from a mouse click,
        // bypassing OnTouch.
        if (newGameGui.text == string.Empty) { return; }

		mGameObject = GameObject.Find("/pick_character");
		// If either panel is more than 0.5 seconds into its move clip, the touch does nothing.
		if(mGameObject.animation.IsPlaying("move"))
		{
			if(mGameObject.animation["move"].time >= 0.5f)
			{
				return;
			}
		}

		mGameObject = GameObject.Find("/new_game");
		if(mGameObject.animation.IsPlaying("move"))
		{
			if(mGameObject.animation["move"].time >= 0.5f)
			{
				return;
			}
		}
		
		mainMenuAnim = GameObject.Find("/new_game");
		// A speed of -2 with time set to the clip's length plays the clip in reverse at double
		// speed, starting from its end.
		mainMenuAnim.animation["move"].speed=-2.0f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");
		
		mainMenuAnim = GameObject.Find("/pick_character");
		// PlayNow starts this clip at once instead of waiting for the reversed clip to finish.
		mainMenuAnim.animation.PlayQueued("move", QueueMode.PlayNow);

        //Nick
        Statistics.PlayerName = newGameGui.text;
        //Character name
        Statistics.Character = "ruda";
        print(Statistics.Character);

        // These defaults match what pickCharacter01 sets, so confirming without a pick leaves
        // character 1 chosen.
        Statistics.CharacterID = 1;

        mGameObject = GameObject.Find("/Characters/character_01");
        mGameObject.transform.position = GameObject.Find("/Characters").transform.position;

        mGameObject = GameObject.Find("/Characters/character_02");
        mGameObject.transform.position = new Vector3(-100, -100, 0);

        mGameObject = GameObject.Find("/Characters/character_03");
        mGameObject.transform.position = new Vector3(-100, -100, 0);
  
        mGameObject = GameObject.Find("/Characters/character_04");
        mGameObject.transform.position = new Vector3(-100, -100, 0);

        mGameObject = GameObject.Find("/Characters/character_05");
        mGameObject.transform.position = new Vector3(-100, -100, 0);

        // Exactly one flag is true, and the button it belongs to ignores touches.
        pickCharacter01.mIsShowing = true;
        pickCharacter02.mIsShowing = false;
        pickCharacter03.mIsShowing = false;
        pickCharacter04.mIsShowing = false;
        pickCharacter05.mIsShowing = false;
        
	}
}
