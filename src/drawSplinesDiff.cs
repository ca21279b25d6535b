/*
 * In the editor, draws a line in one colour from each waypoint of the first ImportSpline to the
 * waypoint with the same index on the second.
 */
using UnityEngine;

public class drawSplinesDiff : MonoBehaviour
{
	public GameObject s1;
	public GameObject s2;
	public Color color;
	
	void OnDrawGizmos()
	{
		Vector3[] waypts_1 = s1.GetComponent<ImportSpline>().GetWaypoints();
		Vector3[] waypts_2 = s2.GetComponent<ImportSpline>().GetWaypoints();
		
		// Draw the splines
		for (int i=0; i<waypts_1.Length; i++)
		{
			Gizmos.color = color;
			Gizmos.DrawLine(waypts_1[i], waypts_2[i]);
		}
	}
}
