/*
 * Covers storage of custom figures through CustomAerobaticFigureManager, and the list view built
 * on it. Figure infos are saved as one ordered list. Each figure's roles are saved separately as a
 * maneuver array, with null for a role that has no recording. Loading binds each role to the fly
 * object at the same index. The tests build roles with Recorded, write them, then read them back,
 * reset them, or drive the CustomManeuvers view and check what storage holds afterwards.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CustomFiguresTests
{
	/// <summary>
	/// Builds a two-sample role whose StartPosition x identifies it after a round trip. Both
	/// samples come from a ScriptPilot at speed 120 with the gear down, at times 0 and 0.5.
	/// </summary>
	static Maneuver Recorded(float x)
	{
		Maneuver m = new Maneuver();
		m.StartPosition = new Vector3(x, 100, 0);
		m.orientation = new Vector3(0, 90, 0);
		GameObject go = new GameObject("pilot");
		ScriptPilot pilot = go.AddComponent<ScriptPilot>();
		pilot.Velocita = 120;
		pilot.LandingGearState = eGearState.DOWN;
		m.recorded = new[] { new PilotState(pilot, 0f), new PilotState(pilot, 0.5f) };
		return m;
	}

	[Fact]
	public void FiguresAreKeptInFilesWithTheirRecordedRoles()
	{
		Play.Fresh();
		Play.Start();
		CustomAerobaticFigureManager manager = CustomAerobaticFigureManager.GetInstance();
		CustomAerobaticFigureInfo first = CustomAerobaticFigureInfo.Create(), second = CustomAerobaticFigureInfo.Create();
		second.title = "LOOP";
		manager.SaveCustomAerobaticFigureInfos(new List<CustomAerobaticFigureInfo> { second, first });
		// Slot 1 is null, so only roles 0 and 2 have recordings.
		manager.SaveCustomAerobaticFigureManeuvers(second, new[] { Recorded(5), null, Recorded(7) });

		List<CustomAerobaticFigureInfo> infos;
		manager.LoadCustomAerobaticFigureInfos(out infos);
		// Loading keeps the saved order, second before first, not the order of creation.
		Assert.Equal(new[] { second.fileName, first.fileName }, infos.ConvertAll(i => i.fileName));
		Assert.Equal("LOOP", infos[0].title);

		GameObject[] flyObjects = { new GameObject("LD"), new GameObject("RB"), new GameObject("SO") };
		Maneuver[] roles;
		manager.LoadCustomAerobaticFigureManeuvers(infos[0], flyObjects, out roles);
		Assert.Equal(3, roles.Length);
		Assert.Null(roles[1]);
		// An x of 7 identifies the role saved in slot 2.
		Assert.Equal(new Vector3(7, 100, 0), roles[2].StartPosition);
		Assert.Same(flyObjects[2], roles[2].FlyObject);
		Assert.Equal(2, roles[0].recorded.Length);
		Assert.Equal(eGearState.DOWN, roles[0].recorded[1].gear);
		Assert.Equal(0.5f, roles[0].recorded[1].time);
		manager.LoadCustomAerobaticFigureManeuvers(infos[1], flyObjects, out roles);
		// A figure whose roles were never saved loads with every role null rather than failing.
		Assert.All(roles, Assert.Null);

		manager.DeleteCustomAerobaticFigureManeuvers(second);
		Assert.False(manager.ExistSavedCustomAerobaticFigureManeuvers(second));
	}

	[Fact]
	public void ResetWipesPreferencesAndEveryFigure()
	{
		Play.Fresh();
		Play.Start();
		// A preference key is set so the reset can be seen to clear preferences along with the
		// figure files.
		PlayerPrefs.SetInt("CURRENT_LEVEL", 4);
		CustomAerobaticFigureManager manager = CustomAerobaticFigureManager.GetInstance();
		CustomAerobaticFigureInfo info = CustomAerobaticFigureInfo.Create();
		manager.SaveCustomAerobaticFigureInfos(new List<CustomAerobaticFigureInfo> { info });
		manager.SaveCustomAerobaticFigureManeuvers(info, new[] { Recorded(0), null, null });

		// The reset goes through the Reset view's message, which also leaves the Settings view
		// open.
		Play.Open("Reset").gameObject.SendMessage("Reset");

		Assert.False(PlayerPrefs.HasKey("CURRENT_LEVEL"));
		List<CustomAerobaticFigureInfo> infos;
		manager.LoadCustomAerobaticFigureInfos(out infos);
		Assert.Empty(infos);
		Assert.False(manager.ExistSavedCustomAerobaticFigureManeuvers(info));
		Assert.Equal("Settings", Program.OpenView().name);
	}
}

public class CustomManeuversViewTests
{
	/// <summary>
	/// Builds an info whose modification time lies the given minutes in the past, the time the
	/// newest-first order is checked against.
	/// </summary>
	static CustomAerobaticFigureInfo Saved(string title, float duration, int minutesAgo)
	{
		CustomAerobaticFigureInfo info = CustomAerobaticFigureInfo.Create();
		info.title = title;
		info.duration = duration;
		info.lastModificationDateTime = System.DateTime.Now.AddMinutes(-minutesAgo);
		return info;
	}

	[Fact]
	public void TheListShowsStoredFiguresNewestFirstAndActsOnTheirFiles()
	{
		Play.Fresh();
		Play.Start();
		CustomAerobaticFigureManager manager = CustomAerobaticFigureManager.GetInstance();
		CustomAerobaticFigureInfo old = Saved("OLD LOOP", 40, 60), empty = Saved("EMPTY", 0.5f, 5), fresh = Saved("NEW ROLL", 20, 1);
		manager.SaveCustomAerobaticFigureInfos(new List<CustomAerobaticFigureInfo> { old, empty, fresh });
		// EMPTY gets three null roles, so it has no recording.
		manager.SaveCustomAerobaticFigureManeuvers(empty, new Maneuver[3]);

		MenuView view = Play.Open("CustomManeuvers");
		// A fifth of a second lets the view fill its boxes before they are read.
		PlayerLoop.Run(0.2f);
		CustomAerobaticFigureBox[] boxes = view.GetComponentsInChildren<CustomAerobaticFigureBox>();

		// The empty figure is purged with its files; the rest come newest first, the first selected.
		Assert.Equal(new[] { "NEW ROLL", "OLD LOOP" }, System.Array.ConvertAll(boxes, b => b.title.text));
		Assert.False(manager.ExistSavedCustomAerobaticFigureManeuvers(empty));
		Assert.Equal("CUSTOM_ITEM_SEL", boxes[0].background.spriteName);
		Assert.True(view.transform.Find("Description").gameObject.activeSelf);
		Assert.True(((MenuViewCustomManeuvers)view).playUIButton.isEnabled);

		boxes[1].gameObject.SendMessage("OnClick");
		Assert.Equal("CUSTOM_ITEM", boxes[0].background.spriteName);
		Assert.Equal("CUSTOM_ITEM_SEL", boxes[1].background.spriteName);

		// Renamed in its input, the figure keeps the new title in storage.
		boxes[1].titleInput.value = "BIG LOOP";
		// Submit commits the typed title, which is then read back from storage.
		boxes[1].titleInput.Submit();
		List<CustomAerobaticFigureInfo> infos;
		manager.LoadCustomAerobaticFigureInfos(out infos);
		Assert.Contains(infos, i => i.title == "BIG LOOP");

		// Deleting boxes[0], NEW ROLL, leaves only OLD LOOP stored.
		boxes[0].transform.Find("Delete").gameObject.SendMessage("OnClick");
		manager.LoadCustomAerobaticFigureInfos(out infos);
		Assert.Single(infos);
		Assert.Equal(old.fileName, infos[0].fileName);

		// The Play button flies the selected figure.
		manager.SaveCustomAerobaticFigureManeuvers(old, Resources.Load<AerobaticFigure>("Figures/Roll").Maneuvers);
		view.transform.Find("Play").gameObject.SendMessage("OnClick");
		PlayerLoop.Run(1f);
		Assert.IsType<LevelCustomManeuver>(Object.FindObjectOfType<Level>());
	}
}
