using UnityEngine;

/// <summary>
/// A city of the world database.
/// </summary>
[System.Serializable]
public class RW_City : RW_Coordinate
{
	public string Name;
}
