/*
 * Base for tappable objects: InputManager calls OnTouch unless Locked is set, and Back selects the
 * back sound.
 */
using UnityEngine;

public abstract class Touchable : MonoBehaviour
{

    public bool Locked;
	public bool Back;
    public abstract void OnTouch();	
	
}
