using UnityEngine;
using System.Collections;

public class Tag : MonoBehaviour
{
	public CarCameras cam;

	void Start ()
	{
	}

	void Update ()
	{
	}

	/// <summary>
	/// Moves this transform toward `to` while the camera follows it, then hands the camera to `to`.
	/// speed grows by 0.2 per step. The loop ends when the two are under 0.25 apart.
	/// </summary>
	public IEnumerator LerpToVehicle (Transform to)
	{
		cam.target = transform;
		StartCoroutine (LerpHeight (cam.height, 10));
		float speed = 1f;
		while (Vector3.Distance (transform.position, to.position) >= 0.25f) {
			transform.position = Vector3.Lerp (transform.position, to.position, speed * Time.deltaTime);
			transform.rotation = Quaternion.Lerp (transform.rotation, to.rotation, speed * Time.deltaTime);
			speed += 0.2f;
			yield return new WaitForSeconds (0.01f);
		}
		cam.target = to;
	}

	/// <summary>
	/// Ten equal steps, 0.025 s apart: from 4 to 10 each step is 0.6. Height may overshoot by under
	/// one step. Equal values do nothing.
	/// </summary>
	public IEnumerator LerpHeight (float from, float to)
	{
		float difference = Mathf.Abs (from - to);
		float step = difference / 10;

		if (to > from) {
			while (cam.height < to) {
				cam.height += step;
				yield return new WaitForSeconds (0.025f);
			}
		} else if (to < from) {
			while (cam.height > to) {
				cam.height -= step;
				yield return new WaitForSeconds (0.025f);
			}
		}
	}
}
