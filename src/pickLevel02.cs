/*
 * Selects level 2 on the level picker on click or touch: it records the click and shows only the
 * level 2 highlight.
 */
using UnityEngine;

public class pickLevel02 :Touchable{
	
	GameObject mGameObject;

	void OnMouseDown()
	{
		// The level becomes the one to load only when at least two are unlocked; otherwise mLevel
		// keeps the earlier choice.
		if (Statistics.iLevelsUnlocked >= 2)
		{
			pickLevelOk.mLevel = "level_02";
		}
		
		pickLevelOk.clickedLevelHelper = 2;
		mGameObject = GameObject.Find("level_04_on");
		
		if (mGameObject != null)
		{
			mGameObject.renderer.enabled = false;
		}
		
		mGameObject = GameObject.Find("level_03_on");
		
		if (mGameObject != null)
		{
			mGameObject.renderer.enabled = false;
		}

		mGameObject = GameObject.Find("level_02_on");
		
		if (mGameObject != null)
		{
			mGameObject.renderer.enabled = true;
		}

		mGameObject = GameObject.Find("level_01_on");
		
		if (mGameObject != null)
		{
			mGameObject.renderer.enabled = false;
		}
	}
	
	public override void OnTouch()
	{
		OnMouseDown();
	}
}
