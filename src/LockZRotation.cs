/*
 * A component with only a public LockRotation flag, false by default.
 */
using UnityEngine;

public class LockZRotation : MonoBehaviour {
	public bool LockRotation = false;
}
