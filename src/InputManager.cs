using UnityEngine;

/// <summary>
/// The pilot's inputs: throttle and airbrake from the on-screen controls, pitch and roll from the
/// device's tilt (relative to the calibrated rest position), rudder, and the camera's pan and zoom.
/// It sits on the gear switch, whose OnSwitch asks for the gear (checked is up).
/// </summary>
public class InputManager : MonoBehaviour
{
	public static InputManager ActiveInputManager;

	// Stick travel for one g of tilt.
	public float TiltSensitivity = 2f;

	public float Potenza { get; set; }
	public float Airbrake { get; private set; }
	public float Rudder { get; set; }
	// The smoke switch.
	public bool Smoke { get; set; }
	public Vector2 PanAngle { get; private set; }
	public float Zoom { get; private set; }

	Vector3 calibration;

	void Awake()
	{
		ActiveInputManager = this;
	}

	public float Pitch
	{
		get { return Mathf.Clamp((Input.acceleration.y - calibration.y) * TiltSensitivity, -1f, 1f); }
	}

	public float Roll
	{
		get { return Mathf.Clamp((Input.acceleration.x - calibration.x) * TiltSensitivity, -1f, 1f); }
	}

	public eGearState StatoLandingGear
	{
		get { return Level.ActiveLevel.ActiveAircraft.LandingGearState; }
	}

	/// <summary>On the ground, or in the air with take-off flaps (the selector's centre), the gear may
	/// move (ON_GROUND); full flaps is the landing configuration (PARK); clean is FLYING.</summary>
	public eAerealState StatoAereo
	{
		get
		{
			Aircraft aircraft = Level.ActiveLevel.ActiveAircraft;
			if (aircraft.Stato == eAereoState.ATERRA || aircraft.Stato == eAereoState.INPONTE)
				return eAerealState.ON_GROUND;
			if (aircraft.Flaps >= InputControl.FlapsDegrees[2])
				return eAerealState.PARK;
			return aircraft.Flaps > 0 ? eAerealState.ON_GROUND : eAerealState.FLYING;
		}
	}

	public void setPotenza(float value)
	{
		Potenza = Mathf.Clamp01(value);
	}

	public void setAirbrake(float value)
	{
		Airbrake = Mathf.Clamp01(value);
	}

	public void setPanAngle(Vector2 value)
	{
		PanAngle = value;
		Level.ActiveLevel.CameraGroup.GetComponent<CameraSmooth>().SetPanAngle(value);
	}

	public void setZoom(float value)
	{
		Zoom = value;
	}

	// The gear switch moved; the switch then shows where the gear really is.
	void OnSwitch()
	{
		SingleControlManager_SwitchGear gearSwitch = GetComponent<SingleControlManager_SwitchGear>();
		Aircraft aircraft = Level.ActiveLevel.ActiveAircraft;
		aircraft.LandingGearState = gearSwitch.Checked ? eGearState.UP : eGearState.DOWN;
		aircraft.UpdateLandingState();
		gearSwitch.Checked = aircraft.LandingGearState == eGearState.UP;
	}

	/// <summary>The radar aims at the next enabled target tag.</summary>
	public void NextRadarTarget()
	{
		System.Collections.Generic.List<TargetTag> tags = RW_NavigationManager.instance.TargetTags;
		if (tags.Count == 0)
			return;
		int current = tags.FindIndex(t => t.Name == RW_NavigationManager.instance.CurrentIdent);
		RW_NavigationManager.instance.SetTargetTag(tags[(current + 1) % tags.Count]);
	}

	/// <summary>The catapult throws the aircraft off the carrier's deck at flying speed.</summary>
	public void SetLancio()
	{
		Level level = Level.ActiveLevel;
		if (level.ActiveCarrier == null || level.ActiveAircraft.Stato != eAereoState.INPONTE)
			return;
		level.ActiveCarrier.Launch0();
		level.ActiveAircraft.Velocita = Mathf.Max(level.ActiveAircraft.Velocita, level.ActiveAircraft.StallSpeed * 1.3f);
	}

	/// <summary>The current tilt becomes level flight.</summary>
	public void SetCalibration()
	{
		calibration = Input.acceleration;
	}

	/// <summary>Sets the throttle and gear and lets the on-screen controls show them.</summary>
	public void InitializeInputGUI(int gearState, float throttle)
	{
		setPotenza(throttle);
		SingleControlManager_SwitchGear gearSwitch = GetComponent<SingleControlManager_SwitchGear>();
		if (gearSwitch != null)
			gearSwitch.Checked = (eGearState)gearState == eGearState.UP;
		if (Level.ActiveLevel.Controls != null)
			Level.ActiveLevel.Controls.BroadcastMessage("setByCurrentState", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Centres the camera's pan and zoom.</summary>
	public void ResetView(bool immediate)
	{
		PanAngle = Vector2.zero;
		Zoom = 0;
	}

	/// <summary>Pauses the game, or resumes it when paused.</summary>
	public void SetPaused()
	{
		Master.Paused = !Master.Paused;
		Time.timeScale = Master.Paused ? 0 : 1;
	}
}
