/*
 * A tap sets Statistics.allow to false, then loads the email scene.
 */
using UnityEngine;

public class EmailConfNo : Touchable {

	public override void OnTouch()
	{
		OnMouseDown ();
	}
	
	private void OnMouseDown()
	{
		Statistics.allow = false;
		Application.LoadLevel("email");
	}
}
