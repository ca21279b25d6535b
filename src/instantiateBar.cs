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
		volumeBar = gameObject.AddComponent<VolumeBar>();
		volumeBar.bgr = bgr;
		volumeBar.clr = sld;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
