/*
 * Back button that loads the main_menu scene on click or touch.
 */
using UnityEngine;

public class privpolyBack : Touchable {
	
	void Awake()
	{
		Back = true;
	}

	void OnMouseDown()
	{
		Application.LoadLevel("main_menu");
	}
	
	public override void OnTouch()
	{
		OnMouseDown();
	}
}
