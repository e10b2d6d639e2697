/*
 * Binds a UI slider to the car's drag factor. The slider is optionally inverted, and every change
 * writes the value back and switches ABS on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ABSDragSlider : MonoBehaviour {

    /// <summary>
    /// Optional label showing the slider value to two decimals.
    /// </summary>
    public Text DragValue;
    Slider TurnDragSlider;
    public bool Inverse;

	// Use this for initialization
	void Awake () {
        TurnDragSlider = GetComponent<Slider>();
		TurnDragSlider.maxValue = 1.0f;
	}

    void Start()
    {
        if (CarDynamicData.carDynamicData)
        {
            // With Inverse set, a stored drag factor of 0.25 puts the slider at 0.75.
            TurnDragSlider.value = Inverse ? 1f - CarDynamicData.carDynamicData.dragfactor : CarDynamicData.carDynamicData.dragfactor;

            if (DragValue)
            {
                DragValue.text = TurnDragSlider.value.ToString("F2");
            }

            // The listener is added only when CarDynamicData exists, so without it the slider
            // moves but changes nothing.
            TurnDragSlider.onValueChanged.AddListener((a) => { UpdateDrag(); });
        }
    }
	
    void UpdateDrag()
    {
        if (!Inverse)
            CarDynamicData.carDynamicData.dragfactor = TurnDragSlider.value;
        else
        {
            CarDynamicData.carDynamicData.dragfactor = 1f - TurnDragSlider.value;
        }

		// A drag factor above 0.98 turns ABS off. With Inverse, a slider at 0.01 gives 0.99, so
		// ABS goes off. ABS is only changed while a GameManager exists.
		if (CarDynamicData.carDynamicData.dragfactor > 0.98f) {
			if(GameManager.gameManager)
				RALVENIXGameConstants.ABSOn = false;
		} else{
			if(GameManager.gameManager)
				RALVENIXGameConstants.ABSOn=true;

		}

        if (DragValue)
        {
            DragValue.text = TurnDragSlider.value.ToString("F2");
        }
    }
}
