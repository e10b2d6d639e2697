// Stands in for a driving kit's on-screen steering wheel: the wheel's angle in degrees (clockwise
// to the right) is stored, set by the host or a drag, and read as a share of the full turn.
using UnityEngine;

public class Steering : MonoBehaviour
{
	public float maximumSteeringAngle = 200f;
	public float wheelAngle;

	public float GetAngle()
	{
		return Mathf.Clamp(wheelAngle, -maximumSteeringAngle, maximumSteeringAngle) / maximumSteeringAngle;
	}
}
