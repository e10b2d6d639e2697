// Stands in for a driving kit's follow-camera rig on the main camera: no rig; it keeps the target
// vehicle, the follow distance, height and angles, and the view mode its methods choose.
using UnityEngine;

public class CarCameras : MonoBehaviour
{
	public enum CameraMode
	{
		Normal,
		Free
	}

	public Transform target;
	public float distance = 10f;
	public float height = 5f;
	public float pitchAngle;
	public float yawAngle;
	public bool stopCameraUpdate;
	public bool isBackCam = true;
	public bool isReady;
	public bool isStarted;
	public CameraMode mode = CameraMode.Normal;

	VehicleControl vehicle;

	void Start()
	{
		RefreshVehicle();
	}

	void LateUpdate()
	{
		if (vehicle == null)
			RefreshVehicle();
	}

	// Takes the driven vehicle in the scene as the target.
	public void RefreshVehicle()
	{
		foreach (VehicleControl car in FindObjectsOfType<VehicleControl>())
		{
			if (car.active && car.enabled)
			{
				vehicle = car;
				target = car.transform;
				return;
			}
		}
	}

	public void NormalCam()
	{
		mode = CameraMode.Normal;
		isBackCam = true;
	}

	public void StartFreeCam()
	{
		mode = CameraMode.Free;
	}

	public void StartCam()
	{
		isStarted = true;
	}

	public void CamReady()
	{
		isReady = true;
	}
}
