/*
 * On click or touch, opens a tweet composer in the browser with a fixed message and game link,
 * both URL-escaped.
 */
using UnityEngine;

public class twitterShare : Touchable {
	
	void OnMouseDown()
	{
		string text = "Hey I`ve just play that game and it was awesome. You should try it!!!";
		string url = "http://www.coastergame.example/";
		
		string twitterLink = "https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text) + "&url=" + WWW.EscapeURL(url);
		Application.OpenURL(twitterLink);
	}
	
	public override void OnTouch()
	{
		OnMouseDown();
	}
}
