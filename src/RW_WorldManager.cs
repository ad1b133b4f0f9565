using UnityEngine;

/// <summary>
/// Builds the world around a point: every airport of the database within Range km is placed in the
/// scene from the "World/Airport" prefab, at its position relative to the point (x east, z north,
/// in metres) and turned to its runway heading.
/// </summary>
public class RW_WorldManager : MonoBehaviour
{
	public static RW_WorldManager instance;

	public float CurrentLatitude;
	public float CurrentLongitude;
	public float Range = 150f;

	void Awake()
	{
		instance = this;
	}

	public void LoadWorld(float latitude, float longitude)
	{
		CurrentLatitude = latitude;
		CurrentLongitude = longitude;
		RW_Main.Init();
		foreach (RW_Airport airport in RW_Main.Airports)
		{
			if (RW_Main.Distance(latitude, longitude, airport.Latitude, airport.Longitude) > Range)
				continue;
			GameObject go = (GameObject)Instantiate(Resources.Load("World/Airport"), WorldPosition(airport.Latitude, airport.Longitude), Quaternion.Euler(0, airport.Heading, 0));
			go.name = airport.Ident;
			go.GetComponent<TargetTag>().Name = airport.Ident;
		}
	}

	public Vector3 WorldPosition(float latitude, float longitude)
	{
		return new Vector3((longitude - CurrentLongitude) * 111320f * Mathf.Cos(CurrentLatitude * Mathf.Deg2Rad), 0, (latitude - CurrentLatitude) * 110540f);
	}
}
