/*
 * A tap sets Statistics.allow to true, then loads the email scene.
 */
using UnityEngine;

public class EmailConfYes : Touchable {

	public override void OnTouch()
	{
		OnMouseDown ();
	}
	
	private void OnMouseDown()
	{
		Statistics.allow = true;
		Application.LoadLevel("email");
	}
}
