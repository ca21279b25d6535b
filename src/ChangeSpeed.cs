/*
 * Data-only component with speed, braking and speed-up flags, their offsets and a MoveBySpline
 * camera type, all set in the inspector.
 */
using UnityEngine;

public class ChangeSpeed : MonoBehaviour {
    public bool IsDynamic = false;
    public bool IsBreaking = false;
    public bool IsSpeedUp = false;
    
    public float Speed = 20;
    
    public Vector3 BreakingOffset = new Vector3 (0,0,0);
    public Vector3 SpeedUpOffset = new Vector3 (0,0,0);
    
    public MoveBySpline.CameraType CameraType = MoveBySpline.CameraType.Normal;
}
