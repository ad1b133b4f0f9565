using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A scenario of the game: its scene and the airports in it (by object name), from the "Scenarios"
/// table in Resources (ID,Scene,Airports separated by ';',Free).
/// </summary>
public class ScenarioItem
{
	public string ID;
	public string Scene;
	public string[] Airports;
	public bool Free;

	public string GetRandomAirport()
	{
		return Airports[Random.Range(0, Airports.Length)];
	}

	public static List<ScenarioItem> Load()
	{
		List<ScenarioItem> items = new List<ScenarioItem>();
		string[] lines = Resources.Load<TextAsset>("Scenarios").text.Replace("\r", "").Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			string[] v = lines[i].Split(',');
			if (v.Length < 4)
				continue;
			ScenarioItem item = new ScenarioItem();
			item.ID = v[0];
			item.Scene = v[1];
			item.Airports = v[2].Split(';');
			item.Free = bool.Parse(v[3]);
			items.Add(item);
		}
		return items;
	}
}
