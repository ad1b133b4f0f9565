using UnityEngine;

/// <summary>
/// The flight data the instruments show, read from the active aircraft each frame: altitude and
/// speeds in metres and m/s, fuel as a share of a full tank, position and attitude.
/// </summary>
public class StateManager : MonoBehaviour
{
	public static StateManager ActiveStateManager;

	public float Altitude;
	public float Speed;
	public float VerticalSpeed;
	// Change of speed over the last second, m/s.
	public float DeltaSpeed;
	public float FuelLeft;
	public Vector3 AircraftPosition;
	public Vector3 AircraftEulerAngles;
	// Height and speed of the current step's target.
	public float TargetAlt;
	public float TargetSpeed;
	// Glide slope to the target's ILS: 0 none, 1 below, 2 on it, 3 above.
	public int ILSState;

	// 0 to 2; 2 is full flight-simulator control.
	public int ControlMode;

	float lastAltitude;
	float lastSpeed;
	bool sampled;

	public bool ControlModeFull
	{
		get { return ControlMode == 2; }
	}

	void Awake()
	{
		ActiveStateManager = this;
		ControlMode = Master.ControlMode;
	}

	void Update()
	{
		if (Level.ActiveLevel == null || Level.ActiveLevel.ActiveAircraft == null || Time.deltaTime <= 0)
			return;
		Aircraft aircraft = Level.ActiveLevel.ActiveAircraft;
		AircraftPosition = aircraft.transform.position;
		AircraftEulerAngles = aircraft.transform.eulerAngles;
		Altitude = aircraft.Altitude;
		Speed = aircraft.Velocita;
		if (sampled)
		{
			VerticalSpeed = (Altitude - lastAltitude) / Time.deltaTime;
			DeltaSpeed = Mathf.Lerp(DeltaSpeed, (Speed - lastSpeed) / Time.deltaTime, Time.deltaTime);
		}
		sampled = true;
		FuelLeft = aircraft.FuelLeft / aircraft.InitialFuel;
		LevelStep step = Level.ActiveLevel.CurrentStep;
		GameObject target = step != null ? step.TargetGO : null;
		TargetAlt = target != null ? target.transform.position.y : 0;
		Rigidbody targetBody = target != null ? target.GetComponent<Rigidbody>() : null;
		TargetSpeed = targetBody != null ? targetBody.velocity.magnitude : 0;
		RW_NavigationManager nav = RW_NavigationManager.instance;
		if (nav == null || nav.CurrentILS == null)
			ILSState = 0;
		else
			ILSState = nav.NavigationState.VAngle < 2.5f ? 1 : (nav.NavigationState.VAngle > 3.5f ? 3 : 2);
		lastAltitude = Altitude;
		lastSpeed = Speed;
	}
}
