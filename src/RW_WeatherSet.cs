using UnityEngine;

/// <summary>
/// The weather in the scene: sets the sky's clock and makes the turbulence that the wind stirs up.
/// </summary>
public class RW_WeatherSet : MonoBehaviour
{
	public static RW_WeatherSet instance;

	public RW_Weather Weather;
	public float turbolenceX;
	public float turbolenceY;

	void Awake()
	{
		instance = this;
	}

	public void LoadWeather(RW_Weather weather, bool immediate)
	{
		Weather = weather;
		if (TOD_Sky.Instance != null)
		{
			System.DateTime day = TOD_Sky.Instance.Cycle.DateTime.Date;
			TOD_Sky.Instance.Cycle.DateTime = day.AddHours(24 * weather.Time);
		}
	}

	void Update()
	{
		if (Weather == null)
			return;
		float strength = Weather.Wind * 0.05f;
		turbolenceX = Mathf.Sin(Time.time * 1.3f) * strength;
		turbolenceY = Mathf.Sin(Time.time * 2.1f + 1f) * strength;
	}
}
