using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CustomFiguresTests
{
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
		manager.SaveCustomAerobaticFigureManeuvers(second, new[] { Recorded(5), null, Recorded(7) });

		List<CustomAerobaticFigureInfo> infos;
		manager.LoadCustomAerobaticFigureInfos(out infos);
		Assert.Equal(new[] { second.fileName, first.fileName }, infos.ConvertAll(i => i.fileName));
		Assert.Equal("LOOP", infos[0].title);

		GameObject[] flyObjects = { new GameObject("LD"), new GameObject("RB"), new GameObject("SO") };
		Maneuver[] roles;
		manager.LoadCustomAerobaticFigureManeuvers(infos[0], flyObjects, out roles);
		Assert.Equal(3, roles.Length);
		Assert.Null(roles[1]);
		Assert.Equal(new Vector3(7, 100, 0), roles[2].StartPosition);
		Assert.Same(flyObjects[2], roles[2].FlyObject);
		Assert.Equal(2, roles[0].recorded.Length);
		Assert.Equal(eGearState.DOWN, roles[0].recorded[1].gear);
		Assert.Equal(0.5f, roles[0].recorded[1].time);
		manager.LoadCustomAerobaticFigureManeuvers(infos[1], flyObjects, out roles);
		Assert.All(roles, Assert.Null);

		manager.DeleteCustomAerobaticFigureManeuvers(second);
		Assert.False(manager.ExistSavedCustomAerobaticFigureManeuvers(second));
	}

	[Fact]
	public void ResetWipesPreferencesAndEveryFigure()
	{
		Play.Fresh();
		Play.Start();
		PlayerPrefs.SetInt("CURRENT_LEVEL", 4);
		CustomAerobaticFigureManager manager = CustomAerobaticFigureManager.GetInstance();
		CustomAerobaticFigureInfo info = CustomAerobaticFigureInfo.Create();
		manager.SaveCustomAerobaticFigureInfos(new List<CustomAerobaticFigureInfo> { info });
		manager.SaveCustomAerobaticFigureManeuvers(info, new[] { Recorded(0), null, null });

		MenuMaster.instance.LoadView("Reset");
		Program.OpenView().gameObject.SendMessage("Reset");

		Assert.False(PlayerPrefs.HasKey("CURRENT_LEVEL"));
		List<CustomAerobaticFigureInfo> infos;
		manager.LoadCustomAerobaticFigureInfos(out infos);
		Assert.Empty(infos);
		Assert.False(manager.ExistSavedCustomAerobaticFigureManeuvers(info));
		Assert.Equal("Settings", Program.OpenView().name);
	}
}
