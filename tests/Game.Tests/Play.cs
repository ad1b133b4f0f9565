using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game afresh through the host, with its own data folder.</summary>
public static class Play
{
	public static void Fresh()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		PlayerLoop.Reset();
		UnityEngine.Random.InitState(1);
		Application.QuitRequested = false;
		Master.ActiveMenu = null;
		Master.IntroMusicPlayed = false;
		Master.Ads = false;
		Master.SelectedPlayBox = null;
		Master.Replay = false;
		MenuViewMissionBoxList.PlayBoxScenarioName = "Rivolto";
		// Calm air from the weather settings, so that flights are repeatable.
		Master.WeatherEngine = "settings";
		Input.acceleration = new Vector3(0, 0, -1);
	}

	public static void Start()
	{
		Program.Start();
	}

	/// <summary>Starts a play box from the menu, as a mission list does, and runs until it flies.</summary>
	public static Level Level(string playBoxId)
	{
		Fresh();
		Start();
		Program.Play(playBoxId);
		PlayerLoop.Run(1f);
		// The player presses start on the game intro.
		if (Program.OpenView() != null && Program.OpenView().name == "GameIntro")
			Program.OpenView().gameObject.SendMessage("StartMission");
		PlayerLoop.Run(0.1f);
		return global::Level.ActiveLevel;
	}

	/// <summary>Runs the loop until the condition holds, at most the given seconds.</summary>
	public static bool Until(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition(); t += PlayerLoop.FrameTime)
			PlayerLoop.Frame();
		return condition();
	}

	public static T View<T>(string name) where T : MenuView
	{
		return (T)MenuMaster.instance.GetView(name);
	}

	/// <summary>Opens a menu view as its button does and returns it.</summary>
	public static MenuView Open(string view)
	{
		MenuMaster.instance.LoadView(view);
		return Program.OpenView();
	}

	public static string Label(MenuView view, string child)
	{
		return view.transform.Find(child).GetComponent<UILabel>().text;
	}
}
