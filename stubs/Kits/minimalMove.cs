// Stands in for a waypoint kit's simple path mover on the AI cars: no path; it keeps the speed
// and whether the car has been set moving.
using UnityEngine;

namespace SWS
{
	public class minimalMove : MonoBehaviour
	{
		public float speed = 5f;
		public bool moving;

		public void StartMove()
		{
			moving = true;
		}

		public void ChangeSpeed(float value)
		{
			speed = value;
		}
	}
}
