using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game's state and settings shared by the menu and the levels for the length of a run.
/// </summary>
public class Master
{
	// The menu scene, reloaded when a level ends.
	public static string SceneMenu = "Menu";

	// The view the menu reopens when its scene starts; empty opens the start view.
	public static string ActiveMenu;

	public static bool IntroMusicPlayed;

	// Banner and interstitial ads are shown only when set.
	public static bool Ads;

	public static PlayBox SelectedPlayBox;

	// The maneuver shown in the briefing carousel.
	public static int ManovraSelected;

	public static eGameState GameState;

	public static bool Paused;

	// The culture numbers in scripts and data are written in.
	public static System.Globalization.CultureInfo SysCulture = System.Globalization.CultureInfo.InvariantCulture;

	// The culture numbers and dates are shown in.
	public static System.Globalization.CultureInfo AppCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");

	// A screen of seven inches or more across.
	public static bool IsTablet
	{
		get { return Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi >= 7f; }
	}

	// Flown from a remote controller: the touch camera is off.
	public static bool RemoteControlled;

	// Keyboard and mouse input instead of touches.
	public static bool InputKeyboard;

	// True while a replay plays back.
	public static bool Replay;

	// Difficulty: 0 to 2, where 2 is full flight-simulator control.
	public static int ControlMode;

	static string weatherEngine;

	/// <summary>"real", "random" or "settings", as chosen in the Meteo view.</summary>
	public static string WeatherEngine
	{
		get
		{
			if (weatherEngine == null)
				weatherEngine = PlayerPrefs.GetString("weatherengine", "random");
			return weatherEngine;
		}
		set { weatherEngine = value; }
	}

	public static StoreManager StoreManager = new StoreManager();

	public static eMarket Market = eMarket.GOOGLE;

	// The free build, with fewer missions.
	public static bool LiteVersion;

	// The language of the texts, in lower case ("english", "italian").
	public static string CurrentLanguage
	{
		get { return Localization.language.ToLower(); }
	}

	// The detailed map tiles come with the full build.
	public static bool isDetailedMapAvailable()
	{
		return !LiteVersion;
	}

	// The aircraft shown in the hangar, by ID.
	public static string Aircraft = "MB339";

	static List<AircraftItem> aircrafts;

	public static List<AircraftItem> Aircrafts
	{
		get
		{
			if (aircrafts == null)
				aircrafts = AircraftItem.Load();
			return aircrafts;
		}
	}

	public static AircraftItem SelectedAircraftItem
	{
		get { return Aircrafts.FirstOrDefault(a => a.ID == Aircraft); }
	}

	public static string GetRandomAircraft()
	{
		return Aircrafts[Random.Range(0, Aircrafts.Count)].ID;
	}

	/// <summary>Forgets every saved preference and the state kept from it.</summary>
	public static void ResetPrefs()
	{
		PlayerPrefs.DeleteAll();
		weatherEngine = null;
		ActiveMenu = null;
	}

	static List<ScenarioItem> scenarios;

	public static List<ScenarioItem> Scenarios
	{
		get
		{
			if (scenarios == null)
				scenarios = ScenarioItem.Load();
			return scenarios;
		}
	}

	/// <summary>The scenarios the player may fly.</summary>
	public static List<ScenarioItem> ScenariosAvailable
	{
		get { return Scenarios.Where(s => s.Free || StoreManager.IsPurchased(s.ID)).ToList(); }
	}
}
