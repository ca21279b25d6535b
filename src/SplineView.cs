/*
 * Draws the sibling ImportSpline as editor gizmos: waypoints in SplineColor and, when DoubleSpline
 * is set, rotation points in SecondSplineColor.
 */
using UnityEngine;

[RequireComponent(typeof(ImportSpline))]
[AddComponentMenu("Splines/Spline")]
public class SplineView : MonoBehaviour 
{
	public Color SplineColor = new Color(1.0f, 0f, 0f, 1);
	public Color SecondSplineColor = new Color(0.0f, 1f, 0f, 1);
	public bool HideOnExecute = true;
	
	private void OnDrawGizmos()
	{
		Vector3[] vector3s = GetComponent<ImportSpline>().GetWaypoints();

		Vector3 prev = new Vector3();
		Vector3 pos;
		
		// Starts at 1 so each point joins its predecessor; fewer than two points draw nothing.
		for (int i = 1; i < vector3s.Length; i ++)
		{
			pos = vector3s[i];
			prev = vector3s[i-1];
			
			Gizmos.color = SplineColor;
			Gizmos.DrawLine(prev, pos);
			prev = pos;
		}

		if (GetComponent<ImportSpline>().DoubleSpline)
		{
			vector3s = GetComponent<ImportSpline>().GetRotations();
			for (int i = 1; i < vector3s.Length; i ++)
			{
				pos = vector3s[i];
				prev = vector3s[i-1];

				Gizmos.color = SecondSplineColor;
				Gizmos.DrawLine(prev, pos);
				prev = pos;
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Deactivates the object and all its children when HideOnExecute is true.
		gameObject.SetActiveRecursively(!HideOnExecute);
		
	}
}
