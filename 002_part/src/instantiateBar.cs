using UnityEngine;

/// <summary>
/// Creates a VolumeBar and hands it the textures.
/// </summary>
public class instantiateBar : MonoBehaviour {
	public Texture2D bgr;
	public Texture2D sld;
	public VolumeBar volumeBar ;
	// Use this for initialization
	void Start () {
		// Unity logs a warning for new on a MonoBehaviour, and the result is attached to no
		// object.
		volumeBar = new VolumeBar();
		volumeBar.bgr = bgr;
		volumeBar.clr = sld;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
