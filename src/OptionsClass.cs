using UnityEngine;

/// <summary>
/// Shared option values, 0..100 for volumes.
/// </summary>
public class OptionsClass : MonoBehaviour {

	
    public static float m_musicVolume = 50f;
    public static float m_soundVolume = 50f;
    public static bool m_mute = false;
    public static bool m_controllerChoice = true;	// false for gyro control, true for buttons

}
