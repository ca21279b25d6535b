/*
 * Tapping it opens a fixed external web page in the device's browser.
 */
using UnityEngine;

public class ExtrasLink : Touchable {

	public override void OnTouch()
	{
		OnMouseDown ();
	}
	
	private void OnMouseDown()
	{
		Application.OpenURL("https://www.contact.example/servlet/ContactView?storeId=10305&catalogId=10304&langId=-1&countryId=ch&forCountryId=ch");
	}
}
