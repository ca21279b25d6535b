using UnityEngine;

public class EmiterVolume : MonoBehaviour {
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		// Applies the shared effect volume once at start; later changes are not picked up.
		transform.gameObject.audio.volume = Statistics.SFXVolume;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
