/*
 * Keeps a UI toggle in step with the global ABS flag. Each user change is written back and logged
 * as an analytics event tagged with this screen's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ABSToggle : MonoBehaviour {
    Toggle absToggle;

	public string Screenname = string.Empty;
	
    void Awake()
    {
        absToggle = GetComponent<Toggle>();
    }

    void OnEnable ()
    {
        if (absToggle)
        {
            // The toggle is synced before the listener is added, so this assignment does not
            // trigger ToggleABS or log an event.
            absToggle.isOn = RALVENIXGameConstants.ABSOn;
            absToggle.onValueChanged.AddListener((a) => { ToggleABS(); });
        }
	}

    void OnDisable()
    {
        if (absToggle)
        {
			// Clearing the listeners on disable stops a second OnEnable from stacking duplicate
			// handlers.
			absToggle.onValueChanged.RemoveAllListeners();

        }
    }

	

    public void ToggleABS()
    {
        RALVENIXGameConstants.ABSOn = absToggle.isOn;

		if (RALVENIXGameConstants.ABSOn) {
			GAHelper.LogEvent("ABS", "Tap ON", "Source : "+Screenname, 1);

		} else {
			GAHelper.LogEvent("ABS", "Tap OFF", "Source : "+Screenname, 1);

		}

    }


}
