using UnityEngine;

/// <summary>
/// The throttle slider: moving it sets InputManager.Potenza. While AutoLocked an autopilot sets the
/// power and the slider follows it through setByCurrentState; touching the slider hands the
/// throttle back to the player.
/// </summary>
[RequireComponent(typeof(UISlider))]
public class GUI_ThrottleSlider_NGUI : MonoBehaviour
{
	public bool AutoLocked;

	bool following;

	void OnSliderChange(float value)
	{
		if (following)
			return;
		AutoLocked = false;
		InputManager.ActiveInputManager.setPotenza(value);
	}

	/// <summary>The slider shows the power as it is.</summary>
	public void setByCurrentState()
	{
		following = true;
		GetComponent<UISlider>().value = InputManager.ActiveInputManager.Potenza;
		following = false;
	}
}
