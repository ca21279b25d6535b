/*
 * Tapping it simply deactivates its own GameObject.
 */
using UnityEngine;

public class DummyTouchable : Touchable {

    public override void OnTouch()
    {
        this.gameObject.active = false;
		
	}
}
