using UnityEngine;

public class Cars : MonoBehaviour
{
	public enum allCamPos
	{
		normal,
		dash,
		bonnet,
		back
	};

	public string carName;
	public Renderer body;
	public GameObject interior;
	public Transform steeringWheel;
	public Material[] myMaterials;
	public GameObject[] leftBlinkerLights;
	public GameObject[] rightBlinkerLights;
	public allCamPos currentCamPos = allCamPos.normal;

	VehicleControl vehicle;
	bool blinkOn;

	void Awake()
	{
		vehicle = GetComponent<VehicleControl>();
	}

	/// <summary>
	/// The four palette materials take the car's palette colours, then the colour saved for this car
	/// is applied: "CurrentColorOf_" plus the name, and for the slider colour (4) its saved RGB.
	/// </summary>
	void Start()
	{
		if (CarDynamicData.carDynamicData != null)
		{
			_DynamicCarProperties car = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == carName);
			if (car._CarName == carName)
			{
				Color[] palette = new Color[] { car._PalleteColor_1, car._PalleteColor_2, car._PalleteColor_3, car._PalleteColor_4 };
				for (int i = 0; i < palette.Length && i < myMaterials.Length; i++)
				{
					myMaterials[i].color = palette[i];
				}
			}
		}

		int code = PlayerPrefs.GetInt("CurrentColorOf_" + carName, 0);
		if (code == 4 && myMaterials.Length > 4)
		{
			myMaterials[4].color = new Color(PlayerPrefs.GetFloat("ColorCodeOf5thMat_red_" + carName, 1), PlayerPrefs.GetFloat("ColorCodeOf5thMat_green_" + carName, 1), PlayerPrefs.GetFloat("ColorCodeOf5thMat_blue_" + carName, 1), 1);
		}
		SwitchColor(code);

		SetBlinkerLights(false, false);
	}

	public void SwitchColor(int code)
	{
		if (code < 0 || code >= myMaterials.Length)
		{
			return;
		}
		body.material = myMaterials[code];
	}

	/// <summary>
	/// The lights flash for whichever side the vehicle has its blinker on.
	/// </summary>
	public void StartBlinker()
	{
		CancelInvoke("Blink");
		blinkOn = false;
		InvokeRepeating("Blink", 0, 0.5f);
	}

	public void StopBlinker()
	{
		CancelInvoke("Blink");
		blinkOn = false;
		SetBlinkerLights(false, false);
	}

	void Blink()
	{
		blinkOn = !blinkOn;
		SetBlinkerLights(blinkOn && vehicle.isLeftBlinkerOn, blinkOn && vehicle.isRightBlinkerOn);
	}

	void SetBlinkerLights(bool left, bool right)
	{
		for (int i = 0; i < leftBlinkerLights.Length; i++)
		{
			leftBlinkerLights[i].SetActive(left);
		}
		for (int i = 0; i < rightBlinkerLights.Length; i++)
		{
			rightBlinkerLights[i].SetActive(right);
		}
	}
}
