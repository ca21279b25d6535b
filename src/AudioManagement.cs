/*
 * Drives two touch-controlled volume meters, one for music and one for sound effects. Start finds
 * each meter and its box collider among the children, applies the levels saved in Statistics to
 * the main camera's audio source and to MenuAudio, and sizes both meters. Each frame, a newly
 * begun first touch is raycast against the music collider and then the sound collider. The
 * horizontal hit position becomes a ratio that is applied, stored back in Statistics and drawn by
 * SetToRatio.
 */
using UnityEngine;

public class AudioManagement : MonoBehaviour {
	Transform musicVolumeBar;
	Transform fxVolumeBar;
	BoxCollider musicCollider;
	BoxCollider fxCollider;
	
	/// <summary>
	/// Ratios below this snap to zero, so a tap near the left end silences the channel; for
	/// example, 0.05 becomes 0.
	/// </summary>
	static float OFF_MARGIN = 0.08f;
	
	// Use this for initialization
	void Start()
	{
		musicVolumeBar = this.transform.FindChild("music_meter");
		musicCollider = this.transform.FindChild("music_collider").GetComponent(typeof(BoxCollider)) as BoxCollider;
		fxVolumeBar = this.transform.FindChild("sfx_meter");
		fxCollider = this.transform.FindChild("sfx_collider").GetComponent(typeof(BoxCollider)) as BoxCollider;
		
		Camera.main.audio.volume = Statistics.VolumeLevel;
		MenuAudio.SetVolume(Statistics.SFXVolume);
		// The meters are sized only after the child lookups above, which they depend on.
		SetToRatio(musicVolumeBar, musicCollider, Statistics.VolumeLevel);
		SetToRatio(fxVolumeBar, fxCollider, Statistics.SFXVolume);
	}
	// Update is called once per frame
	void Update()
	{
		bool toUpdate = false;
		bool isTouchEnded = false;
		Vector3 touchPosition = Vector3.zero;
		if (Input.touches.Length > 0)
		{
			Touch touch = Input.touches[0];
			// Only a touch in its Began phase moves a meter, so dragging a finger does nothing.
			if (touch.phase == TouchPhase.Began)
			{
				touchPosition = touch.position;
				toUpdate = true;
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				isTouchEnded = true;
			}
		}


		RaycastHit hit;
		// The else-if means at most one meter changes per frame, and music is tested first.
		if (toUpdate && musicCollider.Raycast(Camera.main.ScreenPointToRay(touchPosition), out hit, Mathf.Infinity))
		{
			float cornerX = musicCollider.bounds.max.x;
			float ratio = ( hit.point.x - cornerX ) / musicCollider.bounds.size.x;
			// The ratio is measured from the right edge and then shifted by one, which equals
			// measuring from the left: bounds 0..2 with a hit at x 0.5 give -0.75 + 1 = 0.25.
			ratio = ratio + 1f;
			if (ratio < OFF_MARGIN)
			{
				ratio = 0.0f;
			}
			Camera.main.audio.volume = ratio;
			Statistics.VolumeLevel = ratio;
			SetToRatio(musicVolumeBar, musicCollider, ratio);
		}
		else if (toUpdate && fxCollider.Raycast(Camera.main.ScreenPointToRay(touchPosition), out hit, Mathf.Infinity))
		{
			float cornerX = fxCollider.bounds.min.x;
			float ratio = ( hit.point.x - cornerX ) / fxCollider.bounds.size.x;
			if (ratio < OFF_MARGIN)
			{
				ratio = 0.0f;
			}
			MenuAudio.SetVolume(ratio);
			Statistics.SFXVolume = ratio;
			SetToRatio(fxVolumeBar, fxCollider, ratio);
		}
		

	}
	
	void SetToRatio(Transform bar, BoxCollider col, float ratio)
	{
		MeshFilter meshFilter = bar.GetComponent (typeof(MeshFilter)) as MeshFilter;
		// The collider width is converted to the bar's local units; a width of 2, ratio 0.5 and
		// localScale.x 4 give 0.25.
		float setWidth = col.bounds.size.x * ratio / bar.localScale.x;
		Vector3[] vertices = meshFilter.mesh.vertices;
		// Vertices 1 and 3 are moved to negative x from vertex 0, so the bar grows toward local
		// minus x.
		vertices [1].x = vertices [0].x - setWidth;
		vertices [3].x = vertices [0].x - setWidth;
		meshFilter.mesh.vertices = vertices;
		meshFilter.mesh.RecalculateBounds ();

		Vector2[] uvs = meshFilter.mesh.uv;
		// The right-hand UVs span 0.44 at ratio 0 to 0.69 at ratio 1.
		uvs [1].x = 0.44f + 0.25f * ratio;
		uvs [3].x = 0.44f + 0.25f * ratio;
		meshFilter.mesh.uv = uvs;
	}
}
