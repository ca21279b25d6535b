using UnityEngine;

/// <summary>
/// Records its starting position.
/// </summary>
public class extrastext : MonoBehaviour {

	private Vector3 offset;
	// Use this for initialization
	void Start () {
		
		offset = transform.position;
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
