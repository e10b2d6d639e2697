// Stands in for a driving kit's vehicle controller: no physics; it stores the driver's inputs and
// blinkers, reads speed from the car's Rigidbody and keeps count of the distance driven.
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
	public bool active = true;
	public float maxSpeed = 100f;
	public float steer;
	public float accel;
	public float brake;
	public bool isLeftBlinkerOn;
	public bool isRightBlinkerOn;

	float distanceDriven;

	// Kilometres per hour, from the Rigidbody's velocity in metres per second.
	public float speed
	{
		get
		{
			Rigidbody body = GetComponent<Rigidbody>();
			if (body == null)
				return 0f;
			return body.velocity.magnitude * 3.6f;
		}
	}

	void Update()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null)
			distanceDriven += body.velocity.magnitude * Time.deltaTime;
	}

	public void CarSteer(float value)
	{
		steer = Mathf.Clamp(value, -1f, 1f);
	}

	public void StartLeftBlinker(bool on)
	{
		isLeftBlinkerOn = on;
	}

	public void StartRightBlinker(bool on)
	{
		isRightBlinkerOn = on;
	}

	// Hands the metres driven since the last call to the player's profile.
	public void UpdateDistance()
	{
		if (Profile.profile != null)
		{
			Profile.profile.UpdateDistance((int)distanceDriven);
			distanceDriven = 0f;
		}
	}
}
