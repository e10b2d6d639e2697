/*
 * Orbits the camera, or a platform, around target from mouse drags while canRotate is set. Drag
 * movement sets a delta that keeps acting after release and decays slowly, so the orbit coasts.
 * Yaw and pitch accumulate from that delta, pitch is clamped, and the radius eases toward
 * distance. ResetPos restores the starting local pose and reruns Start to resync the angles.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour
{
	public Transform target;
	public Transform garageBaseObject;
	private Rigidbody rigidbody;
	private float x;
	private float y;
	public bool canRotate;
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = -20;
	public float yMaxLimit = 80;
	public float distanceMin = .5f;
	public float distanceMax = 15f;
	Quaternion rotation;

	public Transform center;
	public Transform rotationCenter;
	public bool rotatePlatform;
	public Transform platform;
	Vector3 negDistance;
	Vector3 position;

	private Vector3 delta = Vector3.zero;
	private Vector3 lastPos = Vector3.zero;

	private Vector3 originalPos;
	private Vector3 originalRot;

	void Start ()
	{
		negDistance = new Vector3 (0.0f, 0.0f, -distance);
		var angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		rigidbody = GetComponent<Rigidbody> ();
		if (rigidbody != null) {
			rigidbody.freezeRotation = true;
		}
		originalPos = transform.localPosition;
		originalRot = transform.localEulerAngles;
	}

	void Update ()
	{
		if (center != null) {
			center.eulerAngles = new Vector3 (0, rotationCenter.eulerAngles.y, 0);
		}

		if (canRotate) {
			if (Input.GetMouseButtonDown (0)) {
				lastPos = Input.mousePosition;
			} else if (Input.GetMouseButton (0)) {
				// Mouse y counts from the bottom, so on a 1080-pixel screen only drags above y 216
				// update the delta.
				if (Input.mousePosition.y > Screen.height / 5) {
					delta = (Input.mousePosition - lastPos) * 2;
					lastPos = Input.mousePosition;
				}
			}
			float maxDelta = delta.x;

			maxDelta = Mathf.Clamp (delta.x, -30, 30);
			delta = new Vector3 (maxDelta, delta.y, delta.z);

			if (Input.touchCount == 0 || Input.GetMouseButtonUp (0)) {
				// At 60 fps the factor is about 0.0017, so the delta shrinks only slightly each
				// frame.
				delta.x = Mathf.Lerp (delta.x, 0, 0.1f * Time.deltaTime);
				delta.y = Mathf.Lerp (delta.y, 0, 0.1f * Time.deltaTime);
			}

			x += delta.x * Time.deltaTime * 6;
			y -= delta.y * Time.deltaTime * 3;
			y = ClampAngle (y, yMinLimit, yMaxLimit);
			rotation = Quaternion.Euler (y, x, 0);
			negDistance = Vector3.Lerp (negDistance, new Vector3 (0.0f, 0.0f, -distance), 2 * Time.deltaTime);
			position = rotation * negDistance + target.position;

			if (!rotatePlatform) {
				transform.rotation = rotation;
				transform.position = position;
			} else {
				// In platform mode the vehicle is parented to the platform so that it turns with
				// it.
				if (FindObjectOfType<VehicleControl> () != null) {
					FindObjectOfType<VehicleControl> ().transform.parent = platform;
				}
				platform.rotation = rotation;
				platform.eulerAngles = new Vector3 (0f, -platform.eulerAngles.y, 0f);
			}
		}
	}

	public void ResetPos ()
	{
		transform.localPosition = originalPos;
		transform.localEulerAngles = originalRot;
		Start ();
	}

	/// <summary>
	/// A single 360 wrap comes before the clamp; 370 becomes 10, which lies inside the default
	/// range of -20 to 80.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
