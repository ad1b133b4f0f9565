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
		Application.QuitRequested = false;
		Master.ActiveMenu = null;
		Master.IntroMusicPlayed = false;
		Master.Ads = false;
	}

	public static void Start()
	{
		Program.Start();
	}

	public static T View<T>(string name) where T : MenuView
	{
		return (T)MenuMaster.instance.GetView(name);
	}

	public static string Label(MenuView view, string child)
	{
		return view.transform.Find(child).GetComponent<UILabel>().text;
	}
}
