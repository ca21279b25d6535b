using UnityEngine;

public class splash : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Also fires when the clip never started, so the menu loads as soon as nothing is playing.
		if(!animation.IsPlaying("splash"))
			Application.LoadLevel("main_menu");

	}

}
