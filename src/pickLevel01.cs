using UnityEngine;

/* Main class named pickLevel01 which is a subclass from Touchable.
 */
 public class pickLevel01 : Touchable
{
	public static bool show = false;
    GameObject mGameObject;
	
	public void Mark()
	{
		//if level is locked, so return
		if(Locked)
		{
			return;
		}

		print ("Mark");
		
		GameObject obj;
		//mark button as marked only if it is not null
		obj = GameObject.Find("button_active");
		if(obj != null)
		{
			obj.transform.position = transform.position + new Vector3(0,0,-0.1f);
			obj.transform.parent = transform;
		}
	}
	
	public static void Show()
	{
		show = true;
		pickLevelOk.mLevel = "level_01";
		pickLevelOk.clickedLevelHelper = 1;
	}

    public override void OnTouch()
    {
		OnMouseDown();
	}
	
	void OnMouseDown()
	{
        //set level name and level number
		pickLevelOk.mLevel = "level_01";
        pickLevelOk.clickedLevelHelper = 1;

        //level menu activated levels icon switching
        mGameObject = GameObject.Find("level_04_on");
        if (mGameObject != null) { mGameObject.renderer.enabled = false; }
        mGameObject = GameObject.Find("level_03_on");
        if (mGameObject != null) { mGameObject.renderer.enabled = false; }
        mGameObject = GameObject.Find("level_02_on");
        if (mGameObject != null) { mGameObject.renderer.enabled = false; }
        mGameObject = GameObject.Find("level_01_on");
        if (mGameObject != null) { mGameObject.renderer.enabled = true; }
	}
}
