/*
 * Confirms the character choice and leaves the pick-character panel, which plays its move clip
 * backwards at 2.5 times speed. showNewsletter decides whether the newsletter prompt or the
 * level-pick panel comes next, and the same flag decides which panel's clip the 0.5-second guard
 * checks. The method then preselects level 1, clears puff clones, saves Statistics and calls
 * NewPlayerSet.
 */
using UnityEngine;

/* Main class named pickCharacterOk which is a subclass from Touchable.
 */
public class pickCharacterOk : Touchable
{
	GameObject mainMenuAnim;
	GameObject mGameObject;
    /// <summary>
    /// Private and initialised to true; this class never assigns it.
    /// </summary>
    bool showNewsletter = true;

	public override void OnTouch() 
	{
		OnMouseDown();
	}
	
	void OnMouseDown()
	{
        // Cleared before the guard runs, so even an ignored touch resets it.
        MainMenuContinue.mContinue = false;
		mGameObject = GameObject.Find("/pick_character");
		if(mGameObject.animation.IsPlaying("move"))
		{
			if(mGameObject.animation["move"].time >= 0.5f)
			{
				return;
			}
		}
        if (showNewsletter)
        {
            mGameObject = GameObject.Find("/newsletter_confirm");
            if (mGameObject.animation.IsPlaying("Take 001"))
            {
                if (mGameObject.animation["Take 001"].time >= 0.5f)
                {
                    return;
                }
            }
        }
        else
        {
            mGameObject = GameObject.Find("/pick_level");
            if (mGameObject.animation.IsPlaying("move"))
            {
                if (mGameObject.animation["move"].time >= 0.5f)
                {
                    return;
                }
            }
        }
		
		mainMenuAnim = GameObject.Find("/pick_character");
		mainMenuAnim.animation["move"].speed=-2.5f;
		mainMenuAnim.animation["move"].time = mainMenuAnim.animation["move"].length;
		mainMenuAnim.animation.Play("move");

        if (showNewsletter)
        {
            mainMenuAnim = GameObject.Find("/newsletter_confirm");
            mainMenuAnim.animation.PlayQueued("Take 001", QueueMode.PlayNow);
        }
        else
        {
            mainMenuAnim = GameObject.Find("/pick_level");
            mainMenuAnim.animation.PlayQueued("move", QueueMode.PlayNow);
        }

		// Runs on both branches, so level 1 is preselected whether or not the newsletter prompt
		// comes first.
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

        // Save runs before NewPlayerSet, so what gets saved is the state as it stood before that
        // call.
        Statistics.Save();
        Statistics.NewPlayerSet();
	}
}
