/*
 * Immediate-mode options screen that edits copies of the OptionsClass statics. Start copies the
 * current values in. Each OnGUI call draws the music and sound sliders from 0 to 100, a mute
 * toggle and two control-scheme buttons. It then writes the copies straight back to OptionsClass.
 * Back to main menu loads the main_menu scene.
 */
using UnityEngine;

public class OptionsForm : MonoBehaviour {
	private int m_boxWidth;
	private int m_boxHeight;
	private float musicTemp;
	private float soundTemp;
	private bool muteTemp;
	private bool controlTemp;
    // Use this for initialization
	void Start () {
        musicTemp = OptionsClass.m_musicVolume;
		soundTemp = OptionsClass.m_soundVolume;
		muteTemp = OptionsClass.m_mute;
		controlTemp = OptionsClass.m_controllerChoice;
		// The frame box is 300 wide by 400 tall, drawn at 10,10.
		m_boxHeight = 400;
		m_boxWidth = 300;
	}
	
	void OnGUI(){
		GUI.Box( new Rect(10,10,m_boxWidth,m_boxHeight), string.Empty);  
		// Alignment is centered only for the title and then left as MiddleLeft for every later
		// label.
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(10,10,70,30), "Options");
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		
		// For MUSIC Volume Bar
		GUI.Label(new Rect(25,95,150,30), "Music volume:"); 
		musicTemp = GUI.HorizontalSlider(new Rect(25,125,200,30), musicTemp, 0.0f, 100.0f);			// Manages slider
		// For Sound FX bar
		GUI.Label(new Rect(25,155,150,30), "SoundFX volume:"); 
		soundTemp = GUI.HorizontalSlider(new Rect(25,185,200,30), soundTemp, 0.0f, 100.0f);			// Manages slider2
		// Mute and Unmute
		GUI.Label(new Rect(235,115,70,30),((int) musicTemp).ToString() );                       // Shows Volume Number
		GUI.Label(new Rect(235,175,70,30),((int) soundTemp).ToString() );                       // Shows Volume Number
		muteTemp = GUI.Toggle(new Rect(205,210,100,30),muteTemp,"Mute");			// Mute check box

		
		// Control Type
		GUI.Label(new Rect(55,245,150,30), "Controls:"); 
		// Before each control button, the shared button skin is restyled: bold with border 10 for
		// the selected scheme, normal with border 2 otherwise. A Giro click in this call updates
		// controlTemp, so the Buttons button already shows the new choice, while Giro's look
		// changes on the next OnGUI.
		if ( controlTemp == false )
		{
			GUI.skin.button.fontStyle = FontStyle.Bold;
			GUI.skin.button.border.top =10;
			GUI.skin.button.border.bottom =10;
			GUI.skin.button.border.left =10;
			GUI.skin.button.border.right =10;
		}
		else
		{
			GUI.skin.button.fontStyle = FontStyle.Normal;
			GUI.skin.button.border.top =2;
			GUI.skin.button.border.bottom =2;
			GUI.skin.button.border.left =2;
			GUI.skin.button.border.right =2;
		}
		if(GUI.Button( new Rect(55, 270, 100, 50), "Giro") )								// Gyroscope Button
		{
			controlTemp = false;
		}
		if ( controlTemp == true )
		{
			GUI.skin.button.fontStyle = FontStyle.Bold;
			GUI.skin.button.border.top =10;
			GUI.skin.button.border.bottom =10;
			GUI.skin.button.border.left =10;
			GUI.skin.button.border.right =10;
		}
		else
		{
			GUI.skin.button.fontStyle = FontStyle.Normal;
			GUI.skin.button.border.top =2;
			GUI.skin.button.border.bottom =2;
			GUI.skin.button.border.left =2;
			GUI.skin.button.border.right =2;
		}
		if(GUI.Button( new Rect(155, 270, 100, 50), "Buttons") )			// Buttons Button
		{    
			controlTemp = true;
		}

        // These are written back on every OnGUI call, so changes take effect at once rather than
        // only when leaving.
        OptionsClass.m_soundVolume = soundTemp;
        OptionsClass.m_musicVolume = musicTemp;
        OptionsClass.m_mute = muteTemp;
        OptionsClass.m_controllerChoice = controlTemp;

		// GUI.skin is shared, so the button style is restored to normal for the back button and
		// for any GUI drawn later.
		GUI.skin.button.fontStyle = FontStyle.Normal;
		GUI.skin.button.border.top =2;
		GUI.skin.button.border.bottom =2;
		GUI.skin.button.border.left =2;
		GUI.skin.button.border.right =2;
		
        // Back Button  
        if(GUI.Button( new Rect(55, 350, 200, 25), "Back to main menu") )
		{
			Application.LoadLevel("main_menu");
        }
	}
}
