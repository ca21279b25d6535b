/*
 * Returns from character selection to the name screen. The pick-character panel plays its move
 * clip backwards at 2.5 times speed, the new-game panel plays it forwards, and leftover puff
 * clones are removed. Statistics and the mIsShowing flags are left as they were.
 */
using UnityEngine;

/* Main class named pickCharacterBack which is a subclass from Touchable.
 */
public class pickCharacterBack : Touchable
{
	GameObject mGameObject;
	GameObject mainMenuAnim;
	
	void Awake()
	{
		// Set in Awake, so the value is in place before the first touch arrives.
		Back = true;
	}

	public override void OnTouch() 
	{
		OnMouseDown();
	}
	
	void OnMouseDown()
	{
		mGameObject = GameObject.Find("/pick_character");
		// The touch is skipped when either panel is more than 0.5 seconds into its move clip.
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
		
		mainMenuAnim = GameObject.Find("/pick_character");
		mainMenuAnim.animation["move"].speed=-2.5f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");
		
		mainMenuAnim = GameObject.Find("/new_game");
		mainMenuAnim.animation.PlayQueued("move", QueueMode.PlayNow);

        //destroy before new red puff
        GameObject[] gameObjectsArray = GameObject.FindGameObjectsWithTag("prefabInstance");
        foreach (var obj in gameObjectsArray)
        {
            if (obj.name == "puff(Clone)")
            {
                Destroy(obj);
            }
        }
	}
}
