/*
 * Draws on-screen left, jump and right buttons while the static draw flag is set and OptionsClass
 * selects button control. OnLeft and OnRight turn held buttons into per-side static flags for
 * held, just pressed and just released.
 */
using UnityEngine;

public class ControlsForm : MonoBehaviour {
	
	public Texture Left;
	public Texture Right;
	public Texture Up;
	private Move mMove;
	public Transform MWagon;
	
	private static bool bLeft;
	private static bool bRight;
	private static bool bLD;
	private static bool bLU;
	private static bool bRD;
	private static bool bRU;
	// Use this for initialization
	void Start () {
	}
	
	
	
	static bool bDrawButtons = false;
	
	void OnGUI() {
		
		if (bDrawButtons)
		{
			if (OptionsClass.m_controllerChoice == true )
			{
				if (GUI.RepeatButton( new Rect(0, Screen.height-100, 100, 100), Left))
				{
					OnLeft (true);
				}
				else if (Event.current.type == EventType.Repaint)
				{
					// Release is recorded only on Repaint, so a false return during other GUI
					// events of the same frame does not clear the held state.
					OnLeft (false);
				}
				if (GUI.Button( new Rect(Screen.width/2 - 100, Screen.height-100, 200, 100), Up))
				{
					CartAnimations.Jump();
				}
				if (GUI.RepeatButton( new Rect(Screen.width-100, Screen.height-100, 100, 100), Right))
				{   
					OnRight (true);
				}
				else if (Event.current.type == EventType.Repaint)
				{   
					OnRight (false);
				}
			}
		}
	}
	
	/// <summary>
	/// bLD is true only on the first pressed call after a release, and bLU only on the first
	/// released call after a hold. For press, press, release, release, bLD goes true, false, false,
	/// false and bLU false, false, true, false.
	/// </summary>
	private void OnLeft(bool press)
	{
		if (!bLeft && press)
		{
			bLD = true;
			bLeft = true;
			bLU = false;
		}
		else if (bLeft && press)
		{
			bLD = false;
			bLU = false;
			bLeft = true;
		}
		else if ( bLeft && !press)
		{
			bLU = true;
			bLD = false;
			bLeft = false;
		}
		else
		{
			bLU = false;
			bLD = false;
			bLeft = false;
		}
	}
	
	private void OnRight(bool press)
	{   
		if (!bRight && press)
		{
			bRD = true;
			bRU = false;
			bRight = true;
		}
		else if (bRight && press)
		{
			bRD = false;
			bRU = false;
			bRight = true;
		}
		else if ( bRight && !press)
		{
			bRU = true;
			bRD = false;
			bRight = false;
		}
		else
		{   
			bRU = false;
			bRD = false;
			bRight = false;
		}
	}
	
	public static void DrawButtons()
	{
		// The flag is static, so this enables the buttons for every ControlsForm instance.
		bDrawButtons = true;
	}
}
