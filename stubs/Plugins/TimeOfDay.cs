// Stand-in for the Time of Day sky plug-in: the sky's clock and its sun light, nothing drawn.
using System;
using UnityEngine;

public class TOD_CycleParameters
{
	public DateTime DateTime = new DateTime(2000, 6, 21, 12, 0, 0);
}

public class TOD_Components
{
	public Light Light;
}

public class TOD_Sky : MonoBehaviour
{
	public static TOD_Sky Instance { get; private set; }

	public TOD_CycleParameters Cycle = new TOD_CycleParameters();
	public TOD_Components Components = new TOD_Components();

	/// <summary>The sun's angle from the zenith in degrees: 0 at noon, 90 at six.</summary>
	public float SunZenith
	{
		get { return Mathf.Abs(Cycle.DateTime.Hour + Cycle.DateTime.Minute / 60f - 12f) * 15f; }
	}

	void Awake()
	{
		Instance = this;
		if (Components.Light == null)
			Components.Light = GetComponentInChildren<Light>();
	}
}
