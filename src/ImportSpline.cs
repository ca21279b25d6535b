using UnityEngine;

[RequireComponent(typeof(MeshFilter))]

public class ImportSpline : MonoBehaviour
{

	public bool ReverseTrack;
	public bool CloseTrack;
	public int StartPoint;
	public int NumberOfWaypoints;
	public float YAxisOffset;
	public bool DoubleSpline;
	
	/// <summary>
	/// One cache serves both getters. In DoubleSpline mode the first half holds waypoints and the
	/// second half holds rotations.
	/// </summary>
	private Vector3[] vWaypoints;
	private bool bCalculatedW;
	
	void Start()
	{
		bCalculatedW = false;
	}
	
	// Hook to import the vertex positions of the mesh
	public Vector3[] GetWaypoints()
	{
		if (DoubleSpline == false)
		{
			// Returns the cached array itself, not a copy.
			if (bCalculatedW == true)
				return vWaypoints;
			
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			
			if (mesh == null) throw new System.Exception("Missing spline mesh");
			
			vWaypoints = GetPoints(mesh);
			bCalculatedW = true;
			
			return (Vector3[])vWaypoints.Clone();
		}
		else
		{
			if (bCalculatedW == true)
			{
				// For 10 vertices there are 5 waypoints and 5 rotations. An odd count cannot be
				// split.
				if(vWaypoints.Length % 2 != 0) throw new System.Exception("Number of spline points in DoubleSpline mode must be even!");
				int arraySlice = vWaypoints.Length / 2;
				Vector3[] points = new Vector3[arraySlice];
				for(int i=0; i<arraySlice; i++)
				{
					points[i] = vWaypoints[i];
				}
				return points;
			}
			
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			if (mesh == null) throw new System.Exception("Missing spline mesh");
			
			vWaypoints = GetPoints(mesh);
			
			if(vWaypoints.Length % 2 != 0) throw new System.Exception("Number of spline points in DoubleSpline mode must be even!");
			int halfLength = vWaypoints.Length / 2;
			Vector3[] returnedPoints = new Vector3[halfLength];
			for(int i=0; i<halfLength; i++)
			{
				returnedPoints[i] = vWaypoints[i];
			}
			bCalculatedW = true;
			return returnedPoints;
		}
	}
	
	// Hook to import the rotations of the mesh
	public Vector3[] GetRotations()
	{
		if (DoubleSpline == false)
		{
			if (bCalculatedW == true)
				return vWaypoints;
			
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			
			if (mesh == null) throw new System.Exception("Missing spline mesh");
			
			vWaypoints = GetPoints(mesh);
			bCalculatedW = true;
			
			return (Vector3[])vWaypoints.Clone();
		}
		else
		{
			if (bCalculatedW == true)
			{
				if(vWaypoints.Length % 2 != 0) throw new System.Exception("Number of spline points in DoubleSpline mode must be even!");
				int arraySlice = vWaypoints.Length / 2;
				Vector3[] rotations = new Vector3[arraySlice];
				for(int i=arraySlice; i<vWaypoints.Length; i++)
				{
					rotations[i - arraySlice] = vWaypoints[i];
				}
				return rotations;
			}
			
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			if (mesh == null) throw new System.Exception("Missing spline mesh");
			
			vWaypoints = GetPoints(mesh);
			
			if(vWaypoints.Length % 2 != 0) throw new System.Exception("Number of spline points in DoubleSpline mode must be even!");
			int halfLength = vWaypoints.Length / 2;
			Vector3[] returnedPoints = new Vector3[halfLength];
			for(int i=halfLength; i<vWaypoints.Length; i++)
			{
				returnedPoints[i - halfLength] = vWaypoints[i];
			}
			bCalculatedW = true;
			
			return returnedPoints;
		}
	}
	
	
	/// <summary>
	/// Order matters: scale, rotate, translate, then add YAxisOffset. The vertices become world
	/// positions. With DoubleSpline, StartPoint, ReverseTrack and CloseTrack work on each half
	/// (waypoints, then rotations) on its own.
	/// </summary>
	private Vector3[] GetPoints(Mesh mMesh)
	{
		Vector3[] tPoints = (Vector3[])mMesh.vertices.Clone();
		
		// Convert to an absolute value
		for(int i = 0 ; i < tPoints.Length; i++)
		{
			tPoints[i].x *= this.transform.localScale.x;
			tPoints[i].y *= this.transform.localScale.y;
			tPoints[i].z *= this.transform.localScale.z;
			tPoints[i] = this.transform.rotation * tPoints[i];
			tPoints[i] += this.transform.position;
			tPoints[i].y += YAxisOffset;
		}
		
		int half = DoubleSpline ? tPoints.Length / 2 : tPoints.Length;
		
		// Set Waypoint
		if (StartPoint < 0 || StartPoint >= half)
		{
			// StartPoint is reset before throwing so a later call does not fail again.
			int tempWpt = StartPoint;
			StartPoint = 0;
			throw new System.Exception("There is no Waypoint number "+tempWpt);
		}
		
		// If start point is different than 0, restructure array	
		if (StartPoint != 0)
		{
			Vector3[] tempPoints = (Vector3[])tPoints.Clone();
			
			int p;
			int k;
			
			for (int o = 0; o + half <= tPoints.Length; o += half)
			{
				for (p = StartPoint, k = 0; p < half; p++, k++)
					tPoints[o + k] = tempPoints[o + p];
				
				for (p = 0; p < StartPoint; p++, k++)
					tPoints[o + k] = tempPoints[o + p];	
			}
		}
		
		// If reversed is enabled, then reverse direction
		if (ReverseTrack)
		{
			Vector3[] tempPoints = (Vector3[])tPoints.Clone();
			
			for (int o = 0; o + half <= tPoints.Length; o += half)
			for (int i = 0; i < half; i++)
				tPoints[o + i] = tempPoints[o + half - 1 - i];
		}
		
		// If closed track is enabled, then close the track
		if (CloseTrack)
		{
			// Repeats the first point at the end of each half, so each half grows by one. With
			// DoubleSpline, 10 points become 12.
			Vector3[] tempPoints = new Vector3[tPoints.Length + tPoints.Length / half];
			
			for (int i = 0; i < tPoints.Length; i++)
				tempPoints[i + i / half] = tPoints[i];
			
			for (int o = 0; o + half <= tPoints.Length; o += half)
				tempPoints[o + o / half + half] = tPoints[o];
			tPoints = tempPoints;
		}
		// Overwrites the inspector value with the real count, including any closing point.
		NumberOfWaypoints = tPoints.Length;
		return tPoints;
	}
}
