using UnityEngine;

/// <summary>
/// IMGUI volume slider drawn in bgrRect; _volume runs 0..1.
/// </summary>
public class VolumeBar : MonoBehaviour
{
    int _maxLength;
    int _curLength;
    int _tmpLength;
    public float _volume;
    Rect _backgroundRect;
    Rect _sliderRect;
    public Texture2D bgr;
    public Texture2D clr;

    float sldX0;
    float sldY0;
    float sldW;
    float sldH;
	
    public Rect bgrRect = new Rect(50, 100, 100, 10);
    bool _debug = true;

	public static bool inOptions = false;
	
    void Start()
    {		
        _volume = 0f;
        _maxLength = 100;
        _curLength = 100;
    }
	// Called once per PAINT FRAME
	void OnGUI()
	{
		_backgroundRect = bgrRect;
		// Inner width leaves 2 pixels of border on each side.
		_maxLength = (int)(bgrRect.width - 4);
		
		
		sldX0 = bgrRect.x + 2;
		sldY0 = bgrRect.y + 1;
		sldW = bgrRect.width-1;
		sldH = bgrRect.height-1;
		
		_sliderRect = new Rect(sldX0, sldY0, _curLength, sldH);
		
		
		GUI.DrawTexture(_backgroundRect, bgr);
		GUI.DrawTexture(_sliderRect, clr);
	}
	
	// Called once per GAME FRAME
	void Update()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			// Touch is in screen pixels with y up, while GUI rects have y down, so y is flipped.
			if (bgrRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)) && 
			    (touch.phase != TouchPhase.Ended) && (touch.phase != TouchPhase.Canceled)
			    )
			{
				_tmpLength = (int) (touch.position.x - sldX0);

            // Clamped so _volume stays between 0 and 1.
            _curLength = Mathf.Clamp(_tmpLength, 0, _maxLength);
            _volume = (float)_curLength / _maxLength;
			}
        }
    }
}
