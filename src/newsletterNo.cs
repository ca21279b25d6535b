/*
 * Declines the newsletter offer. The newsletter prompt plays its Take 001 clip backwards at 2.5
 * times speed, the level-pick panel plays forwards, level 1 becomes the preselected level, and
 * leftover puff clones are removed. This is the same transition as newsletterOk, without checking
 * or sending an address.
 */
using UnityEngine;

public class newsletterNo : Touchable
{
	GameObject mainMenuAnim;
	GameObject mGameObject;
	
	public override void OnTouch() 
	{
		OnMouseDown();
	}
	
	void OnMouseDown()
	{
        MainMenuContinue.mContinue = false;
		mGameObject = GameObject.Find("/newsletter_confirm");
		// If either panel is more than 0.5 seconds into its clip, the touch stops here, although
		// mContinue has already been cleared above.
		if(mGameObject.animation.IsPlaying("Take 001"))
		{
			if(mGameObject.animation["Take 001"].time >= 0.5f)
			{
				return;
			}
		}

		mGameObject = GameObject.Find("/pick_level");
		if(mGameObject.animation.IsPlaying("move"))
		{
			if(mGameObject.animation["move"].time >= 0.5f)
			{
				return;
			}
		}
		
		mainMenuAnim = GameObject.Find("/newsletter_confirm");
		mainMenuAnim.animation["Take 001"].speed=-2.5f;
		mainMenuAnim.animation["Take 001"].time = mainMenuAnim.animation["Take 001"].length;
		mainMenuAnim.animation.Play("Take 001");
		
		mainMenuAnim = GameObject.Find("/pick_level");
		mainMenuAnim.animation.PlayQueued("move", QueueMode.PlayNow);

		// Preselects level_01, so pickLevelOk and the level-points label in newGameGui start from
		// level 1.
		pickLevel01.Show();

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
