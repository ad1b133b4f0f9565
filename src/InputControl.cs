using UnityEngine;

/// <summary>
/// Joins an on-screen control to the pilot's inputs and the aircraft: the smoke and hook switches,
/// the rudder pedals (held), the flaps selector (up, centre, down) and the JATO button. The hook
/// is shown only where there is a carrier, the JATO button only where the aircraft carries JATO.
/// </summary>
public class InputControl : MonoBehaviour
{
	public enum Kind { Smoke, Hook, LeftRudder, RightRudder, Flaps, Jato }
	public Kind kind;

	// Flap degrees for the selector's positions: up, centre (take-off, the gear may move), down (landing).
	public static readonly float[] FlapsDegrees = { 0f, 20f, 40f };

	void Start()
	{
		Aircraft_C130 c130 = Level.ActiveLevel.ActiveAircraft as Aircraft_C130;
		if (kind == Kind.Hook)
			gameObject.SetActive(Level.ActiveLevel.ActiveCarrier != null);
		if (kind == Kind.Jato)
			gameObject.SetActive(c130 != null && c130.goJato.activeSelf);
	}

	void OnSwitch()
	{
		bool on = GetComponent<SingleControlManager_Switch>().Checked;
		if (kind == Kind.Hook)
		{
			Level.ActiveLevel.ActiveAircraft.HookEnabled = on;
			return;
		}
		InputManager.ActiveInputManager.Smoke = on;
		Level.ActiveLevel.ActiveAircraft.Smoke = on;
		if (InGamePoints.instance != null)
			InGamePoints.instance.SmokeButtonPressed(on);
	}

	void OnPress(bool pressed)
	{
		if (kind == Kind.LeftRudder || kind == Kind.RightRudder)
			InputManager.ActiveInputManager.Rudder = pressed ? (kind == Kind.LeftRudder ? -1f : 1f) : 0f;
	}

	void OnSelectionChange()
	{
		Level.ActiveLevel.ActiveAircraft.SetFlaps(FlapsDegrees[GetComponent<SingleControlManager_Selector>().SelectedIndex]);
	}

	void OnClick()
	{
		if (kind == Kind.Jato)
			((Aircraft_C130)Level.ActiveLevel.ActiveAircraft).Rocket();
	}
}
