using UnityEngine;

// The options store the int and read nonzero as on.
public enum ButtonToggleState :int
{
	ToggleInactive = 0,
	ToggleActive = 1
}

// An options toggle: keeps and shows its state.
public class ButtonToggle : MonoBehaviour {

	public ButtonToggleState state = ButtonToggleState.ToggleInactive;

	void SetState(ButtonToggleState newState)
	{
		state = newState;
	}
}
