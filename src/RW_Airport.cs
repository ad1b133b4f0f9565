using UnityEngine;

/// <summary>
/// An airport of the world database; Heading is its runway's direction in degrees.
/// </summary>
[System.Serializable]
public class RW_Airport : RW_Waypoint
{
	public float Heading;
}
