/*
 * Moves the object along a closed loop of waypoints read from an ImportSpline, banks it with up
 * vectors built from a second rotation spline, and drives a follow camera in several modes. Start
 * loads both point arrays, shifts the end points by StartOffset and calls MoveToPoint to set up
 * the first segment. Each Update while IsRacing, FaceToPoint steps toward the next waypoint; on
 * arrival it advances the index, calls MoveToPoint again and spends the leftover time on the new
 * segment. LateUpdate then places the camera from the track point pos and the transform state that
 * FaceToPoint left behind.
 */
using UnityEngine;

[AddComponentMenu("Splines/Move By Spline")]
public class MoveBySpline : MonoBehaviour 
{	
	#region Public
	public float CameraSpeed = 1f;
	public GameObject Spline;
	public GameObject RotationSpline;
	/// <summary>
	/// Distance per second along the track; ChangeSpeed clamps negative values to zero on the next
	/// Update, and a change is detected by comparing with fLastSpeed.
	/// </summary>
	public float ObjectSpeed = 0;
	public bool FaceForwardOnReverse = true;
	public bool HideOnExecute = true;
	/// <summary>
	/// Distance by which AddOffset pulls the first waypoint toward the second and pushes the last
	/// waypoint past the end; zero leaves the spline untouched.
	/// </summary>
	public float StartOffset;
	public Transform camera;
		/// <summary>
		/// Set to 1 by Start and incremented by FaceToPoint each time the index wraps past the last
		/// waypoint.
		/// </summary>
		public int CurrentLap = 0;
	#endregion	

	#region Private

	/** index to field */
	private int iCurrentPoint = 1;

	/** whole distance of pointed spline */
	private float fDistance;

	/** velocity */
	private Vector3 vVelocity = new Vector3();

	/** waypoints from Spline transform */
	private Vector3[] vWaypoints;
	
	/** left waypoints from Spline transform */
	private Vector3[] vRotations;
	
	/** y offset in air */
	public float fYOffset = 0.4f;
	
	/** normals */	
	private Vector3 vNormal = new Vector3();
	/// <summary>
	/// Previous and current segment normals and directions are set by MoveToPoint; FaceToPoint
	/// blends them into vActualNormal and vActualDirection across a segment.
	/// </summary>
	private Vector3 vPrevNormal = new Vector3();
	private Vector3 vActualNormal = new Vector3();
	
	private Vector3 vNormalPosition = new Vector3();
	public Vector3 vPrevNormalPosition = new Vector3();
	
	/** directions */
	private Vector3 vPrevDirection = new Vector3();
	private Vector3 vDirection = new Vector3();
	private Vector3 vActualDirection = new Vector3();
	
	/** helper points */
	private Vector3 vFirstPoint = new Vector3();
	/// <summary>
	/// vFirstPoint is the target waypoint, vSecondPoint the one just left and vThirdPoint the one
	/// before it, all set by MoveToPoint.
	/// </summary>
	private Vector3 vSecondPoint = new Vector3();
	private Vector3 vThirdPoint = new Vector3();
	
	/** last used speed */
	private float fLastSpeed;
	
	/* Added by me */
	public CameraType cameraType = CameraType.Normal;
	/// <summary>
	/// Smooth time handed to Vector3.SmoothDamp in newCameraUpdate.
	/// </summary>
	public float smoothParam = 0.3f;
	public int DeathCameraDistanceOffset = 3;
	public float DeathCameraRotationDamping = 0.8f;
	public float DeathCameraLookingUpDistance = 100;
	public float DeathCameraLookingForwardDistance = 10;
	/// <summary>
	/// Seconds the death camera keeps looking at the object before it turns toward the
	/// up-and-forward point.
	/// </summary>
	public float DeathCameraOffsetTime = 0.3f;
	public bool IsRacing = false;

	
	Transform mCameraTransform;
	Transform mWagonTransform;
	Vector3 mVectorYOffset;
	private float smoothDeltaTime = 0;
	
  public Vector3 CameraOrginalPosition =  Vector3.zero;
    
	private Vector3 prevCameraPosition = Vector3.zero;

	float distance = 12.0f;
	float height = 6.0f;

	Vector3 rotationOffset = Vector3.zero;
	
	Vector3 mWagonPosition = Vector3.zero;
	Vector3 mCameraPosition = Vector3.zero;
	
	/// <summary>
	/// Local-space shift added by CameraUpdate, 3 units along the object's negative x axis.
	/// </summary>
	Vector3 mVectorCameraOffset = new Vector3(-3,0,0);
	
	public bool bDeathCamera = false;

	 Vector3 currentPosition;
	 Vector3 wantedPosition;
	    Vector3 newPosition;

	 /// <summary>
	 /// Sum of this segment's per-frame step vectors; its magnitude is the distance covered since
	 /// the last waypoint, and it is reset to zero on arrival.
	 /// </summary>
	 public Vector3 TotalVelocity=Vector3.zero;
	
	private Vector3 vCurrentPointsDirection= Vector3.zero;
	/// <summary>
	/// Static, so every instance shares one value; newCameraUpdate subtracts it from the object's
	/// position after transforming it by the object's local-to-world matrix.
	/// </summary>
	public static Vector3 CameraOffset=new Vector3(0.0f,0.0f,0.0f);
	public bool IsFadingIn=false;
	/// <summary>
	/// Counts seconds spent with bDeathCamera set; any newCameraUpdate call without it resets the
	/// count to zero.
	/// </summary>
	public float DeathCameraOffsetTimeer=0;
	/// <summary>
	/// Set by RotatingCamera once the camera has settled, and cleared by SetRaceCamera.
	/// </summary>
	bool RotateCamera;
	public float cameradistance=0;
	private Quaternion currentRotation;
	
    /// <summary>
    /// Dynamic has no case in LateUpdate, so in that mode the camera is left where it is unless
    /// IsRacing forces Breaking.
    /// </summary>
    public enum CameraType
    {
        Dynamic,
        Breaking,
        Normal,
        Pause
    }

    /// <summary>
    /// Grows while the death camera turns, which speeds up its Lerp; a positive value makes the
    /// next non-death update snap to the object and reset the timer.
    /// </summary>
    public float rotationTimer = 0;
	# endregion
	
	#region Accessors
	/// <summary>
	/// The last step vector from FaceToPoint, already multiplied by the frame time, so it is a
	/// per-frame displacement rather than units per second.
	/// </summary>
	public Vector3 Velocity
	{ 
		get { return vVelocity; } 
	}
	
	public Vector3 CurrentPoint
	{ 
		get 
		{ 
			// Returns the waypoint after iCurrentPoint, or Vector3.zero before Start has loaded
			// waypoints or when iCurrentPoint is the last index; unlike MoveToPoint, it does not
			// wrap.
			if (vWaypoints != null && iCurrentPoint + 1 < vWaypoints.Length)
				return vWaypoints[iCurrentPoint+1]; 
			return Vector3.zero;
		} 
	}
	
	public Vector3 Position
	{ 
		get { return transform.position; } 
	}
	# endregion

	#region MonoBehaviour functions
	/// <summary>
	/// Throws when either spline object is unassigned, and caches the camera and own transforms
	/// that the camera methods use.
	/// </summary>
	void Awake()
	{
		if (Spline == null)
			throw new System.Exception("No Spline object!");
		if (RotationSpline == null)
			throw new System.Exception("No RotationSpline object!");
		
		mCameraTransform=camera.transform;
		mWagonTransform=transform;
	}
	
	/**  === Start === */
	void Start()
	{
		// Both arrays must be loaded before AddOffset and MoveToPoint index them.
		vWaypoints = GetTransforms();
		vRotations = GetRotations();
		AddOffset();
		
		mVectorYOffset = new Vector3(0,fYOffset,0);
		// Places the object on the first, possibly offset, waypoint, lifted by fYOffset along its
		// own up axis; FaceToPoint later removes the same lift to recover the track point.
		transform.position = vWaypoints[0] + transform.localToWorldMatrix.MultiplyVector(mVectorYOffset);
		
		fLastSpeed = ObjectSpeed;	
		// With index 0, MoveToPoint wraps prev to the last waypoint, so the first segment's
		// starting normal comes from the end of the loop.
		iCurrentPoint = 0;
		MoveToPoint();
		CurrentLap = 1;
	}

	/** === OnDrawGizmos === */
	void OnDrawGizmos()
	{
		Gizmos.color = Color.black;
		// CurrentPoint is Vector3.zero in edit mode before Start, so this line then runs to the
		// world origin.
		Gizmos.DrawLine(Position, CurrentPoint);
		
		Gizmos.color = Color.black;
		
		if (vWaypoints != null)
		{
			Gizmos.color = Color.black;
			
			for (int i = 0; i < vWaypoints.Length-1; i ++)
			{
				Gizmos.DrawLine(vWaypoints[i], vWaypoints[i+1]);
			}
			
			// Joins each waypoint to its rotation-spline point, which is the axis the normals are
			// built from.
			for (int i = 0; i < vWaypoints.Length; i ++)
			{
				Gizmos.DrawLine(vWaypoints[i], vRotations[i]);
			}
			
			Gizmos.color = Color.red;
			Vector3 axisForward;
			Vector3 axis;
			
			for (int i = 0; i < vWaypoints.Length-1; i ++)
			{
				axisForward = vWaypoints[i+1] - vWaypoints[i];
				axis = vRotations[i] - vWaypoints[i];
				
				// Per-segment up vector: the cross of the segment direction and the
				// waypoint-to-rotation-point axis, the same formula MoveToPoint uses.
				Vector3 xnormal = Vector3.Cross(axisForward.normalized, axis.normalized);
				Gizmos.DrawLine(vWaypoints[i], vWaypoints[i] + xnormal * 2.0f);
			}
				
			// Red shows the blended normal and direction in use, green the previous segment's and
			// yellow the current segment's.
			Gizmos.DrawLine(transform.position, transform.position + vActualNormal * 2.0f);
			
			Gizmos.color = Color.green; 
			Gizmos.DrawLine(vPrevNormalPosition, vPrevNormalPosition + vPrevNormal * 2.0f);
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(vNormalPosition, vNormalPosition + vNormal * 2.0f);
			
			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position, transform.position + vActualDirection * 2.0f);
			
			Gizmos.color = Color.green; 
			Gizmos.DrawLine(transform.position, transform.position + vPrevDirection * 2.0f);
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(transform.position, transform.position + vDirection * 2.0f);
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(vFirstPoint, 0.2f);
			
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(vSecondPoint, 0.2f);
			
			Gizmos.color = Color.green;
			Gizmos.DrawSphere(vThirdPoint, 0.2f);

			// Marks the track point under the object, which is its position with the local
			// fYOffset lift removed.
			Gizmos.DrawCube(transform.position - transform.localToWorldMatrix.MultiplyVector(new Vector3(0,fYOffset,0)), new Vector3(0.2f, 0.2f, 0.2f));
		}
	}
	
	/* Update is called once per frame */
	void Update()
	{
		// Frame-rate independent smoothing factor for CameraUpdate: at 60 frames per second, 1 -
		// exp(-20/60) is about 0.28, and it approaches 1 as frames get longer.
		smoothDeltaTime = 1f - Mathf.Exp(-20 * Time.deltaTime);

		if (IsRacing)
		{

			UpdateSpeed();
            // Passing 0 makes FaceToPoint use Time.deltaTime.
            FaceToPoint(0);
		}
	}
	
	
	private void LateUpdate()
	{
		// While racing, the mode is overwritten every frame, so Pause and Normal only take effect
		// when IsRacing is false.
		if (IsRacing)
        {
            cameraType = CameraType.Breaking;
        }
        
        switch (cameraType)
        {
            case CameraType.Normal:
                CameraUpdate();
                break;
            case CameraType.Breaking:
                newCameraUpdate();
                break;
            case CameraType.Pause:
                RotatingCamera();
                break;
            default:
                break;
        }
        
	}

    /// <summary>
    /// Switches to the orbiting Pause mode and remembers the camera position so SetRaceCamera can
    /// restore it.
    /// </summary>
    public void SetFinishCamera()
    {
        cameraType = CameraType.Pause;
        CameraOrginalPosition = mCameraTransform.position;

    }

    public void SetRaceCamera()
    {
        cameraType = CameraType.Dynamic;
        // Clearing the flag makes a later Pause follow the object again before it starts orbiting.
        RotateCamera = false;
        mCameraTransform.position = CameraOrginalPosition;
        mCameraTransform.LookAt(mWagonTransform.position);
    }

    void RotatingCamera()
    {
        // Uses the positions left by the previous newCameraUpdate call, so the value lags one
        // frame.
        cameradistance = (wantedPosition - currentPosition).magnitude;

        // Once settled, the camera is aimed at the object and orbits its up axis at 15 degrees per
        // second.
        if (RotateCamera)
        {
            mCameraTransform.rotation = transform.rotation;
            mCameraTransform.LookAt(transform.position);
            mCameraTransform.RotateAround(transform.position, transform.up, 15 * Time.deltaTime);
        }
        else
        {
            newCameraUpdate();

            float distance = (wantedPosition - currentPosition).magnitude;
            // The orbit starts only after following has brought the camera within 0.1 units of its
            // wanted position.
            if (distance < 0.1f)
            {
                RotateCamera = true;
            }

        }
    }


    /// <summary>
    /// Follows the object at CameraOffset, taken in the object's local space, with SmoothDamp and
    /// turns toward it; in death mode, after DeathCameraOffsetTime seconds, it turns to look up and
    /// ahead instead.
    /// </summary>
    void newCameraUpdate()
	{
		currentPosition = mCameraTransform.position;

		DeathCameraOffsetTimeer += Time.deltaTime;

		if(bDeathCamera)
		{
			wantedPosition = mWagonTransform.position - mWagonTransform.localToWorldMatrix.MultiplyVector(CameraOffset);			
			// The velocity is recreated each call at half the remaining gap, so SmoothDamp carries
			// no momentum between frames.
			Vector3 velocity = (wantedPosition - currentPosition) * 0.5f;
			newPosition = Vector3.SmoothDamp(currentPosition, wantedPosition, ref velocity, smoothParam);
			mCameraTransform.position = newPosition;
		}
		else
		{
			wantedPosition = mWagonTransform.position - mWagonTransform.localToWorldMatrix.MultiplyVector(CameraOffset);			
			Vector3 velocity = (wantedPosition - currentPosition) * 0.5f;
			newPosition = Vector3.SmoothDamp(currentPosition, wantedPosition, ref velocity, smoothParam);
			mCameraTransform.position = newPosition;
			// prevCameraPosition is only recorded outside death mode.
			prevCameraPosition = newPosition;
		}		
		
		if(!bDeathCamera)
		{
			DeathCameraOffsetTimeer = 0.0f;
		}
		
		Vector3 targetPosition;
		float rotationDamping = 8;

		targetPosition =  mWagonTransform.position - newPosition;
		if(bDeathCamera && DeathCameraOffsetTimeer >= DeathCameraOffsetTime)
			{ 
				// The camera position cancels out, leaving a look direction of
				// DeathCameraLookingUpDistance up plus DeathCameraLookingForwardDistance along the
				// camera's forward.
				targetPosition = mCameraTransform.position + Vector3.up*DeathCameraLookingUpDistance + (mCameraTransform.forward*DeathCameraLookingForwardDistance) - mCameraTransform.position;
				rotationDamping = DeathCameraRotationDamping;

				Quaternion rotation = Quaternion.LookRotation(targetPosition);
				// The Lerp factor grows with rotationTimer, so the turn starts slowly and speeds
				// up; after 1 second at 60 frames per second with damping 0.8, it is about 1 × 0.8
				// / 60 ≈ 0.013 per frame.
				mCameraTransform.rotation = Quaternion.Lerp(mCameraTransform.rotation, rotation, rotationTimer * rotationDamping * Time.deltaTime);
				rotationTimer = rotationTimer + Time.deltaTime;
			}
		else 
		{
			{
				Quaternion rotation = Quaternion.LookRotation(targetPosition);
				
                // A positive rotationTimer means the death turn ran; leaving that mode snaps
                // straight back to the object and resets the timer instead of slerping.
                if (rotationTimer > 0)
                {
                    mCameraTransform.rotation = rotation;
                    rotationTimer = 0;
                }
                else
                {
                    mCameraTransform.rotation = Quaternion.Slerp(mCameraTransform.rotation, rotation, rotationDamping * Time.deltaTime);
                }
			}		
		}
	}

	/// <summary>
	/// Chase camera that trails the track point pos by distance units along the smoothed yaw, with
	/// smoothed height, then either slerps toward it or orbits it.
	/// </summary>
	void CameraUpdate()
	{
		// pos is the track point FaceToPoint last computed, not the raised transform position.
		mWagonPosition = pos;
		mCameraPosition = mCameraTransform.position;  
		
		float rotationAngle = mWagonTransform.eulerAngles.y;
		float wantedHeight = mWagonPosition.y + height;

		float currentRotationAngle = mCameraTransform.eulerAngles.y;
		float currentHeight = mCameraPosition.y;

		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, rotationAngle, smoothDeltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, smoothDeltaTime);
	
		currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		rotationOffset.Set(0.0f, 0.0f, 1.0f);
		mCameraPosition = mWagonPosition;
		// Rotates the forward axis by yaw only, so the camera sits 12 units behind horizontally; a
		// yaw of 90 puts it 12 units along negative x.
		mCameraPosition -= currentRotation * rotationOffset * distance;
		// Adds the local (-3,0,0) shift, placing the camera 3 units to the object's left in its
		// own frame.
		mCameraPosition += mWagonTransform.localToWorldMatrix.MultiplyVector(mVectorCameraOffset); 
		
		// The height comes from its own lerp and replaces the y of the computed position.
		mCameraTransform.position = new Vector3(mCameraPosition.x, currentHeight, mCameraPosition.z);

		if(IsRacing)
		{
			Quaternion targetRotation = Quaternion.LookRotation(mWagonPosition - mCameraTransform.position);
			mCameraTransform.rotation = Quaternion.Slerp(mCameraTransform.rotation, targetRotation, smoothDeltaTime);
		}
		else
		{
			// Orbits the track point at 15 degrees per second around world up.
			mCameraTransform.RotateAround(mWagonPosition, Vector3.up, 15 * Time.deltaTime);
		}

	}

	/// <summary>
	/// Builds the segment data for iCurrentPoint, treating the waypoints as a closed loop in which
	/// prev and next wrap at the ends. vRotations is indexed with the same indices, so it needs at
	/// least as many entries as vWaypoints.
	/// </summary>
	private void MoveToPoint()
	{
		if (iCurrentPoint == vWaypoints.Length)
		{
			iCurrentPoint = 0;
		}
	
		int prev = iCurrentPoint-1;
		int next = iCurrentPoint+1;
		
		if (iCurrentPoint == 0)
		{
			prev = vWaypoints.Length - 1;
		}
			
		if (iCurrentPoint == vWaypoints.Length-1)
		{
			next = 0;
		}
				
		axisForward = vWaypoints[iCurrentPoint] - vWaypoints[prev];
		axisForward.Normalize();
		axis = vRotations[prev] - vWaypoints[prev];
		axis.Normalize();
		// Normal at the previous waypoint: the cross of the incoming direction and that waypoint's
		// axis to its rotation point.
		vPrevNormal = Vector3.Cross(axisForward, axis);
		vPrevDirection = axisForward;
		
		axisForward = vWaypoints[next] - vWaypoints[iCurrentPoint];
		axisForward.Normalize();
		axis = vRotations[iCurrentPoint] - vWaypoints[iCurrentPoint];
		axis.Normalize();
		// Normal at the current waypoint, from the outgoing direction; FaceToPoint blends from
		// vPrevNormal to this across the segment.
		vNormal = Vector3.Cross(axisForward, axis);
		vPrevNormalPosition = vWaypoints[prev];
		vNormalPosition = vWaypoints[iCurrentPoint];
		vDirection = axisForward;
		
		vFirstPoint = vWaypoints[next];
		vSecondPoint = vWaypoints[iCurrentPoint];
		vThirdPoint = vWaypoints[prev];

		vCurrentPointsDirection=vFirstPoint - vSecondPoint;
		
		// Length of the segment now being travelled, which FaceToPoint compares with the distance
		// covered.
		FPointsDistance=vCurrentPointsDirection.magnitude;


	}	
	/// <summary>
	/// Distance still to go to the target after this frame's step.
	/// </summary>
	public float LeftDistance;
	public float TotalVelocityMagnitude;

	public float errorMagnitude;
	
	
	private Vector3 axisForward = Vector3.zero;
	private Vector3 axis =Vector3.zero;
	
	/// <summary>
	/// Fraction of the last step that went past the waypoint.
	/// </summary>
	public float overShoot;
	float FPointsDistance;
	float FStep;
	/// <summary>
	/// True only on the frame the target waypoint was reached.
	/// </summary>
	private bool locker;
	private Vector3 pos;
	private Vector3 pastPos;
	private Vector3 currOffset;
	/// <summary>
	/// Moves the track point one step toward vFirstPoint, then orients and lifts the object. A
	/// usedDt of 0 means Time.deltaTime is used; a nonzero value is the leftover time passed in the
	/// recursive call.
	/// </summary>
	void FaceToPoint(float usedDt)
	{
		currOffset = mWagonTransform.localToWorldMatrix.MultiplyVector(mVectorYOffset);

		// Removes the local lift so all distance work is done on the track point itself.
		pos = mWagonTransform.position - currOffset; 
		float dt;

		if (usedDt != 0)
		{
			dt = usedDt;
		}
		else
		{
			dt = Time.deltaTime;
		}

		vVelocity = vFirstPoint - pos;
		vVelocity.Normalize();
		// The step length is ObjectSpeed × dt; a speed of 5 with dt 0.1 gives a step of 0.5.
		vVelocity = vVelocity * ObjectSpeed * dt;

		fDistance = vVelocity.magnitude;

		TotalVelocity=TotalVelocity + vVelocity;
		TotalVelocityMagnitude=TotalVelocity.magnitude;
		LeftDistance=(vFirstPoint - (pos+vVelocity)).magnitude;
	
		FStep=TotalVelocityMagnitude;
		
		// Both distances are rounded to three decimals, so they compare equal when they differ by
		// less than about 0.0005.
		FStep=Mathf.Round(FStep * 1000.0f) / 1000.0f;

		float PDistance= Mathf.Round(FPointsDistance * 1000.0f) / 1000.0f;
		
		if (FStep >= PDistance)
		 {
			locker=true;
			// Worked case: a segment of 10 with 9.8 covered and a step of 0.5 gives FStep 10.3 and
			// overShoot 0.3 / 0.5 = 0.6; with dt 0.1, that leaves 0.06 s for the next segment.
			overShoot= (FStep-PDistance) / fDistance;
			
			float overLeft=dt*overShoot;
			FStep=0;
			TotalVelocity=Vector3.zero;
			iCurrentPoint++;
			// Passing the last waypoint wraps the index to 0 and counts a lap.
			if (iCurrentPoint >= vWaypoints.Length)
			{
				iCurrentPoint = 0;			
				CurrentLap++;
			}

			errorMagnitude=Vector3.Distance(pos, vFirstPoint);
			
			// Snaps exactly onto the reached waypoint, still facing along the old segment's
			// direction and normal, because MoveToPoint has not run yet.
			pos = vFirstPoint;
			mWagonTransform.position = pos;
			mWagonTransform.LookAt(pos + vDirection, vNormal);
			// The lift is applied after LookAt because its world direction depends on the new
			// rotation.
			mWagonTransform.position += mWagonTransform.localToWorldMatrix.MultiplyVector(mVectorYOffset);
			
			MoveToPoint();

			// The leftover time is spent on the new segment at once; usedDt is only nonzero here,
			// so a leftover of exactly zero moves no further this frame.
			if (overLeft > 0)
				FaceToPoint(overLeft);



		}
		else
		{
			locker=false;
		 	// Fraction of the segment covered, 0 at its start and near 1 at its end, used to blend
		 	// the previous and current segment's direction and normal.
		 	float interp = FStep / PDistance;

			vActualDirection = Vector3.Lerp(vPrevDirection, vDirection, interp);
			vActualNormal = Vector3.Lerp(vPrevNormal, vNormal, interp);
	
			pos += vVelocity;

			mWagonTransform.position = pos;
			
			mWagonTransform.LookAt(pos + vActualDirection, vActualNormal);
			
			mWagonTransform.position += mWagonTransform.localToWorldMatrix.MultiplyVector(mVectorYOffset);
		}
	}
	
	/** === UpdateSpeed === */
	private void UpdateSpeed()
	{
		// Picks up an ObjectSpeed set directly or through UpdateSpeed(float).
		if (fLastSpeed != ObjectSpeed)
		{
			ChangeSpeed(ObjectSpeed);
		}
	}
	# endregion

	# region Public functions	
	
	/** === UpdateSpeed ===
		changes speed in player
		@param newSpeed new speed to be set
	*/
	public void UpdateSpeed(float newSpeed)
	{
		// Takes effect through the parameterless UpdateSpeed on the next Update, which applies the
		// clamp.
		ObjectSpeed = newSpeed;
	}
	
	/** === ChangeSpeed ===
		changes speed in movement helper
		@param fNewSpeed new speed to be set
	*/
	public void ChangeSpeed(float fNewSpeed)
	{
		if (fNewSpeed < 0)
			fNewSpeed = 0;
		
		// fLastSpeed takes the speed before the change, so the next Update sees the two differ and
		// calls this again, settling both; -5 becomes 0 for ObjectSpeed, and the call after that
		// sets both to 0.
		fLastSpeed = ObjectSpeed;
		ObjectSpeed = fNewSpeed;
	}
	# endregion
	
	# region Private functions
		
	/** === GetTransforms ===
	  gets transform compononents array from spline view
	*/
	private Vector3[] GetTransforms()
	{
		// Reads the waypoints from the ImportSpline on the Spline object; a null or empty result
		// throws.
		Vector3[] t = Spline.GetComponent<ImportSpline>().GetWaypoints();

		if (t == null)
			throw new System.Exception("No importer");

		if (t.Length == 0)
			throw new System.Exception("No waypoints in spline view");
				
		return t;
	}
	
	/** === GetRotations ===
	  gets rotations from rotation spline
	*/
	private Vector3[] GetRotations()
	{
		// The same indices as the waypoints are used to read these points, so one point per
		// waypoint is expected.
		Vector3[] r = RotationSpline.GetComponent<ImportSpline>().GetRotations();

		if (r == null)
			throw new System.Exception("No importer");
		
		if (r.Length == 0)
			throw new System.Exception("No waypoints in rotints spline view");
				
		return r;
	}
	
	/// <summary>
	/// With a nonzero StartOffset, moves the first waypoint StartOffset toward the second and
	/// extends the last waypoint StartOffset beyond the end, which needs at least two waypoints.
	/// First points (0,0,0) and (10,0,0) with offset 2 give a start of (2,0,0); last points (0,0,0)
	/// and (10,0,0) give an end of (12,0,0).
	/// </summary>
	private void AddOffset()
	{
		if (StartOffset == 0)
		{
			return;			
		}
		
		int l = vWaypoints.Length;
		
		Vector3 o1 = vWaypoints[0];
		Vector3 o2 = vWaypoints[1];
		
		Vector3 l1 = vWaypoints[l-1];
		Vector3 l2 = vWaypoints[l-2];
		
		Vector3 diff = o2 - o1;
		float length = diff.magnitude;
		diff.Normalize();
		diff *= -StartOffset + length;
		vWaypoints[0] = o2 - diff;
		
		diff = l1 - l2;
		length = diff.magnitude;
		diff.Normalize();
		diff *= StartOffset + length;
		vWaypoints[l-1] = l2 + diff;
	}		
	#endregion
}
