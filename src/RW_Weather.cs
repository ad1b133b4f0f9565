using UnityEngine;

/// <summary>
/// A weather: wind speed (m/s) and the direction it blows towards (degrees), cloud cover and kind
/// (0 to 1), and the time of day (0 to 1).
/// </summary>
public class RW_Weather
{
	public float Wind;
	public float WindDirection;
	public float Clouds;
	public float Type;
	public float Time;

	public static RW_Weather GetRandom()
	{
		RW_Weather w = new RW_Weather();
		w.Wind = Random.Range(0f, 10f);
		w.WindDirection = Random.Range(0f, 360f);
		w.Clouds = Random.value;
		w.Type = Random.value;
		w.Time = Random.Range(0.3f, 0.7f);
		return w;
	}

	/// <summary>The weather the player set in the Meteo view; the wind blows from the north.</summary>
	public static RW_Weather FromSettings()
	{
		RW_Weather w = new RW_Weather();
		w.Wind = PlayerPrefs.GetFloat("weatherwind", 0f) * 20f;
		w.WindDirection = 180f;
		w.Clouds = PlayerPrefs.GetFloat("weatherclouds", 0.2f);
		w.Type = PlayerPrefs.GetFloat("weathertype", 0f);
		w.Time = PlayerPrefs.GetFloat("weathertime", 0.5f);
		return w;
	}
}
