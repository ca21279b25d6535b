using UnityEngine;

/// <summary>
/// Loops the credits upward and fades each line near the top and bottom of the view.
/// </summary>
public class CreditsScroll : MonoBehaviour {
	
	// Controls the text fade in/out
	private const float FADE_MARGIN = 0.5f;
	private const float UPPER_BOUND = 0.3f;
	private const float LOWER_BOUND = -0.4f;
	
	// Style properties
	private Color textColor;
	
	// Scrolling properties
	private Vector3 origPos;
	public float speed;
	
	void Awake()
	{
		origPos = transform.position;
		// Index 1 is the first child, since index 0 is this transform itself.
		textColor = transform.GetComponentsInChildren(typeof(Transform))[1].renderer.material.color;
	}
	
	// Reset when the menu shows up
	void OnEnable()
	{
		Reset();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Holds still while a menu slide plays or when credits are not open.
		if(animationListener.isAnimation || !animationListener.CreditsEnabled)
			return;
		// Scroll up
		if(transform.position.y > 9.3f)
		{
			// After passing y 9.3 the list jumps back to -1.4 to loop.
			transform.position = new Vector3(transform.position.x, -1.4f, transform.position.z);
		}
		else
		{
			transform.Translate(0f, speed * Time.deltaTime, 0f);
		}
		
		foreach(Transform child in transform)
		{
			// Fading in and out
			float upperFade = child.position.y - UPPER_BOUND;
			// Alpha is 1 inside the band, reaching 0 FADE_MARGIN past it: a child at y 0.55 is
			// 0.25 over UPPER_BOUND and gets alpha 0.5.
			float lowerFade = LOWER_BOUND - child.position.y;
			float combined = Mathf.Max(upperFade, lowerFade);
			child.renderer.material.color = new Color(
				textColor.r, 
				textColor.g, 
				textColor.b, 
				1 - combined / FADE_MARGIN);
		}
	}
	
	// Reset the menu
	public void Reset()
	{
		transform.position = origPos;
	}
}
