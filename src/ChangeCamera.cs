/*
 * Holds one inspector flag, SpringCam, on a game object.
 */
using UnityEngine;

public class ChangeCamera : MonoBehaviour {
    public bool SpringCam = false;
}
