using UnityEngine;

// An options slider knob: keeps and shows its value; disabled, it takes no input.
public class Slider : MonoBehaviour {

	public float value;

	void AdjustSliderPosition(float newValue)
	{
		value = newValue;
	}

	void SetState(ButtonToggleState state)
	{
		enabled = state == ButtonToggleState.ToggleActive;
	}
}
