using UnityEngine;

public class MenuAudio : MonoBehaviour {

	/// <summary>
	/// Static, so any script can play these through the class once Awake has filled them.
	/// </summary>
	public static AudioSource Appears;
	public static AudioSource Click;
	public static AudioSource Back;
	public static AudioSource Select;

	// Use this for initialization
	void Awake () {
		// Set in Awake so they are ready before other scripts' Start methods use them.
		Appears = GameObject.Find ("Menu_Appear").GetComponent <AudioSource> ();
		Click = GameObject.Find ("Menu_Click").GetComponent <AudioSource> ();
		Back = GameObject.Find ("Menu_Back").GetComponent <AudioSource> ();
		Select = GameObject.Find ("Menu_Select").GetComponent <AudioSource> ();
	}

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
	public static void SetVolume(float volume){
		Appears.volume = volume;
		Click.volume = volume;
		Back.volume = volume;
		Select.volume = volume;
	}
	public static void PlayBackSound(){
		// Stopping Click first keeps it from overlapping the back sound.
		Click.Stop ();
		Back.Play ();
	}
}
