using UnityEngine;

/// <summary>
/// A named place on the world map.
/// </summary>
[System.Serializable]
public class RW_Waypoint : RW_Coordinate
{
	public string Ident;
	public string uid;
	public string Name;
	// The kind of place, a letter.
	public string Type;
}
