using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pins kept together as a group: pins of the group closer than minDistance pixels on screen are
/// fanned out around their common point, radius pixels apart in angle steps of spread / count.
/// </summary>
public class PinFixedGroupManager
{
	public List<MapPin> Pins = new List<MapPin>();
	float minDistance;
	float spread;

	public PinFixedGroupManager(float minDistance, float spread)
	{
		this.minDistance = minDistance;
		this.spread = spread;
	}

	public void Add(MapPin pin)
	{
		Pins.Add(pin);
	}

	/// <summary>The screen offset of pin so that it doesn't cover the others of its group.</summary>
	public Vector2 Offset(MapPin pin, System.Func<MapPin, Vector2> screen)
	{
		List<MapPin> near = Pins.FindAll(p => (screen(p) - screen(pin)).magnitude < minDistance);
		if (near.Count < 2)
			return Vector2.zero;
		float angle = spread / near.Count * near.IndexOf(pin) * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * minDistance;
	}
}
