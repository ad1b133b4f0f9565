using UnityEngine;

/// <summary>
/// A named place on the world map.
/// </summary>
[System.Serializable]
public class RW_Waypoint : RW_Coordinate
{
	public string Ident;
	public string Name;
}
