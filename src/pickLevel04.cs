/*
 * Selects level 4 on the level picker on click or touch: it records the click and shows only the
 * level 4 highlight.
 */
using UnityEngine;

public class pickLevel04 : Touchable {
	
	GameObject mGameObject;

	void OnMouseDown()
	{
		// The level becomes the one to load only when all four are unlocked; otherwise mLevel
		// keeps the earlier choice.
		if (Statistics.iLevelsUnlocked >= 4)
		{
			pickLevelOk.mLevel = "level_04";
		}		
		
		pickLevelOk.clickedLevelHelper = 4;
		mGameObject = GameObject.Find("level_04_on");
		
		if (mGameObject != null)
		{
			mGameObject.renderer.enabled = true;
		}
		
		mGameObject = GameObject.Find("level_03_on");
		
		if (mGameObject != null)
		{
			mGameObject.renderer.enabled = false;
		}
		
		mGameObject = GameObject.Find("level_02_on");
		
		if (mGameObject != null)
		{
			mGameObject.renderer.enabled = false;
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
