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

	// 0 to 2; 2 is full flight-simulator control.
	public int ControlMode;

	float lastAltitude;
	float lastSpeed;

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
		VerticalSpeed = (Altitude - lastAltitude) / Time.deltaTime;
		DeltaSpeed = Mathf.Lerp(DeltaSpeed, (Speed - lastSpeed) / Time.deltaTime, Time.deltaTime);
		FuelLeft = aircraft.FuelLeft / aircraft.InitialFuel;
		lastAltitude = Altitude;
		lastSpeed = Speed;
	}
}
