using UnityEngine;

public class CollectItems : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Loads saved statistics once as the collecting object starts.
		Statistics.Load ();	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void OnTriggerEnter (Collider other) {
		// Only objects tagged Collectable are collected; they must carry a Collectable component.
		if(other.tag == "Collectable") {
			other.GetComponent<Collectable>().OnCollect();
		}
	}
}
