using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An aircraft the player can fly, from the "Aircrafts" table in Resources
/// (ID;Name;Details;Description, one per line after the header).
/// </summary>
public class AircraftItem
{
	public string ID;
	public string Name;
	public string Details;
	public string Description;

	public static List<AircraftItem> Load()
	{
		List<AircraftItem> items = new List<AircraftItem>();
		string[] lines = Resources.Load<TextAsset>("Aircrafts").text.Replace("\r", "").Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			string[] v = lines[i].Split(';');
			if (v.Length < 4)
				continue;
			AircraftItem item = new AircraftItem();
			item.ID = v[0];
			item.Name = v[1];
			item.Details = v[2].Replace("\\n", "\n");
			item.Description = v[3];
			items.Add(item);
		}
		return items;
	}
}
