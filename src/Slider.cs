using UnityEngine;

public class Slider : MonoBehaviour {
	public Vector2 Offset;
	
	private Vector2 Position; 
	
	public Vector2 Size;
	
	public Transform Helper;
	
	public Texture2D Full;
	
	public Texture2D Background;
	
	private float percent = 1;
	
	public float Percent {
		get { return percent; }
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		Position = Camera.main.WorldToScreenPoint(Helper.position);
		
		Position += Offset;
		
	Rect rect = new Rect(Position.x, Position.y, Size.x, Size.y);

// With no touch this stays at the screen origin. It only counts when the rect covers that corner.
Vector2 touchPos = new Vector2();
		if (Input.touchCount > 0) {
            touchPos = Input.touches[0].position;
        }
		
		// A touch outside the rect leaves percent at its last value. It starts at 1, which is
		// full.
		if(rect.Contains(touchPos))
		{
			float dragX = touchPos.x - Position.x;
			
			// Distance from the left edge over the width: 50 / 200 gives 0.25.
			percent = Mathf.Clamp01(dragX / Size.x);
		}
	}
	
	void OnGUI()
	{
		// Position has y up from the bottom, as the touch does; GUI rects have y down.
		GUI.DrawTexture(new Rect(Position.x, Screen.height - Position.y - Size.y, Size.x, Size.y), Background);
		GUI.DrawTexture(new Rect(Position.x, Screen.height - Position.y - Size.y, Size.x*percent, Size.y), Full);
	}
}
