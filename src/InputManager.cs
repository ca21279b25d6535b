using UnityEngine;

/// <summary>
/// Turns the first new touch or left mouse click of a frame into a raycast and forwards it to the
/// hit Touchable.
/// </summary>
public class InputManager : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // Off-screen sentinel meaning no press this frame.
        Vector3 touchPosition = new Vector3(1000000, 1000000, 0);
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                touchPosition = touch.position;
            }
        }
        // Checked after the touch, so a mouse click in the same frame wins.
        if (Input.GetMouseButtonDown(0))
        {
            touchPosition = Input.mousePosition;
        }

        if (touchPosition != new Vector3(1000000, 1000000, 0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(touchPosition); //take ray from clicked position
            // if ray touched a collider do
            if (Physics.Raycast(ray, out hit))
            {
                //find the object that collider was attached to,
                GameObject touchObject = hit.transform.gameObject;
                Touchable t = touchObject.GetComponent<Touchable>();
                //check if the touched object has a Touchable script attached
                if (t != null)
                {
                    //call OnTouch() method of Touchable and let the object decide what to do
                    if (!t.Locked)
                    {
                        t.OnTouch();
                    }
					
					GameObject goCircle = GameObject.Find ("button_active");
					
					// The highlight ring is moved slightly toward the camera and parented to the
					// button so it follows its animation.
					if( goCircle != null && !t.Locked)
					{
						goCircle.transform.position = touchObject.transform.position + new Vector3(0f, 0f, -0.1f);
						goCircle.transform.parent = touchObject.transform;     
						
						if(t.Back)
						{
							MenuAudio.Back.Play();
						}
						else
						{
							MenuAudio.Click.Play();
						}
					}
					else if (t.Locked)
					{
						MenuAudio.Select.Play();
					}
                }
				
            }
        }
		
		// Deferred until a frame after pickLevel01.show is set, so the marking runs outside the
		// touch handler.
		if(pickLevel01.show)
		{
			GameObject go = GameObject.Find("/pick_level");
			go.GetComponentInChildren<pickLevel01>().Mark();
			pickLevel01.show = false;
		}
    }
}
