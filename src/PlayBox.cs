using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Reflection;

/// <summary>
/// A mission the player can choose, read from the "PlayBoxes" table in Resources: a CSV text whose
/// first row names the PlayBox fields that the columns fill.
/// </summary>
public class PlayBox
{
	public enum PlayBoxType { Campaign, Squadron, FlightSimulator, FreeFlight, Additive, PlayAdditive, Airshow }

	public static List<PlayBox> PlayBoxes = new List<PlayBox>();

	public string ID;
	public string ScenarioName;
	public PlayBoxType playBoxType;
	public string nextID;
	public string levelName;
	public string sceneName;
	public string aircraft;
	public string AirportIdent;
	// Options of the mission, such as "JATO".
	public string tag = "";
	public RW_Weather weather;
	// Localization key of the mission's title, and its number in the scenario.
	public string title = "";
	public int index;
	// The difficulty level shown on the mission list.
	public int tab;
	// Localization key of the mission's description.
	public string description = "";
	// The mission is flown with an aircraft drawn at random (Master.GetRandomAircraft).
	public bool randomAircraft;

	public string ButtonDescription
	{
		get { return Localization.Get(description); }
	}

	public string NumberAndTitle
	{
		get { return string.Format("{0:00}. {1}", index, Localization.Get(title)); }
	}

	public string FullTitleAndNumber
	{
		get { return string.Format("{0} - {1}", Localization.Get(ScenarioName.ToUpper()), NumberAndTitle); }
	}

	/// <summary>
	/// A mission stays locked until the one before it (whose nextID names it) has been flown with at
	/// least one star.
	/// </summary>
	public bool IsLocked()
	{
		PlayBox previous = PlayBoxes.FirstOrDefault(p => p.nextID == ID);
		return previous != null && !previous.HasStars();
	}

	bool HasStars()
	{
		return Enumerable.Range(0, 3).Any(mode => PlayerPrefs.GetInt(ID + "_STAR_MODE_" + mode, 0) > 0);
	}

	/// <summary>
	/// Reports each scenario's share of missions flown with at least one star, as the progress of
	/// its achievement.
	/// </summary>
	public static void CheckAchievements()
	{
		if (!Social.localUser.authenticated)
			return;
		foreach (IGrouping<string, PlayBox> scenario in PlayBoxes.GroupBy(p => p.ScenarioName))
		{
			int flown = scenario.Count(p => p.HasStars());
			Social.ReportProgress("ACHIEVEMENT_" + scenario.Key.ToUpper(), 100.0 * flown / scenario.Count(), null);
		}
	}

	public static void LoadPlayBoxes()
	{
		List<PlayBox> boxes = new List<PlayBox>();
		TextAsset table = Resources.Load<TextAsset>("PlayBoxes");
		string[] lines = table.text.Replace("\r", "").Split('\n');
		string[] columns = lines[0].Split(',');
		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Trim() == "")
				continue;
			string[] values = lines[i].Split(',');
			PlayBox box = new PlayBox();
			for (int c = 0; c < columns.Length && c < values.Length; c++)
			{
				FieldInfo field = typeof(PlayBox).GetField(columns[c].Trim());
				string value = values[c].Trim();
				if (field.FieldType == typeof(string))
					field.SetValue(box, value);
				else if (field.FieldType.IsEnum)
					field.SetValue(box, Enum.Parse(field.FieldType, value));
				else
					field.SetValue(box, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
			}
			// The weather settings of the Meteo view, which reloads the play boxes when they change.
			box.weather = RW_Weather.FromSettings();
			boxes.Add(box);
		}
		PlayBoxes = boxes;
	}
}
