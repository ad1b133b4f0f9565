/*
 * Lists the player's saved custom figures, newest first, and opens them for editing or playing.
 * InitView loads the infos through CustomAerobaticFigureManager, purges those with duration under
 * 1, sorts the rest, rebuilds the grid items and selects the first. Create, Edit and Play map the
 * figure's location to a scenario prefix, pick the play box with the matching ID, set static state
 * in Level_AdditiveMode or LevelCustomManeuver, and show the loading briefing. Deleting removes
 * the info, its maneuver file if one exists and its grid item, then saves the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MenuViewCustomManeuvers : MenuView
{
	public UIScrollView scrollView;

	public GameObject grid;

	public GameObject descriptionBox;

	public PlayAsCustomManeuversPanelScript playAsCustomManeuversPanelScript;

	public UIButton playUIButton;

	public UISprite playUIBackground;

	public AddCustomAerobaticFigureItemScript addCustomAerobaticFigureItemScript;

	public GameObject[] FlyObject;

	private CustomAerobaticFigureBox lastSelectedBox;

	private CustomAerobaticFigureManager manager;

	private List<CustomAerobaticFigureInfo> infos;

	/// <summary>
	/// Scenario passed to the add-item script; it starts as "Rivolto".
	/// </summary>
	public static string playBoxScenarioName = "Rivolto";

	public override void InitView()
	{
		base.InitView();
		DisablePlay();
		manager = CustomAerobaticFigureManager.GetInstance();
		manager.LoadCustomAerobaticFigureInfos(out infos);
		// Copied to a separate list so that infos can be changed while looping.
		List<CustomAerobaticFigureInfo> list = infos.Where((CustomAerobaticFigureInfo a) => a.duration < 1).ToList();
		foreach (CustomAerobaticFigureInfo item in list)
		{
			manager.DeleteCustomAerobaticFigureInfo(item);
			if (manager.ExistSavedCustomAerobaticFigureManeuvers(item))
			{
				manager.DeleteCustomAerobaticFigureManeuvers(item);
			}
			infos.Remove(item);
			// Saved after each removal so the stored list matches infos.
			manager.SaveCustomAerobaticFigureInfos(infos);
		}
		// Comparing b to a sorts in descending order, most recently modified first.
		infos.Sort((CustomAerobaticFigureInfo a, CustomAerobaticFigureInfo b) => b.lastModificationDateTime.CompareTo(a.lastModificationDateTime));
		addCustomAerobaticFigureItemScript.InitView(playBoxScenarioName);
		// Children are destroyed from the last one so the remaining indices stay valid.
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			NGUITools.DestroyImmediate(grid.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < infos.Count; i++)
		{
			GameObject gameObject = NGUITools.AddChild(grid.gameObject, (GameObject)Resources.Load("Menu/CustomAerobaticFigureItem"));
			CustomAerobaticFigureBox component = gameObject.GetComponent<CustomAerobaticFigureBox>();
			component.InitView(this, infos[i]);
			// The newest item is preselected, which enables Play; with no infos Play stays
			// disabled.
			if (i == 0)
			{
				SelectCustomAerobaticFigureInfo(component);
			}
		}
		// Invoke calls Reposition by name 0.1 seconds later to lay out the grid and reset the
		// scroll.
		Invoke("Reposition", 0.1f);
	}

	private void Reposition()
	{
		grid.GetComponent<UIGrid>().Reposition();
		scrollView.ResetPosition();
	}

	private void EnablePlay()
	{
		descriptionBox.SetActive(true);
		playUIButton.isEnabled = true;
		playUIBackground.color = Color.white;
	}

	private void DisablePlay()
	{
		descriptionBox.SetActive(false);
		playUIButton.isEnabled = false;
		playUIBackground.color = Color.gray;
	}

	public void Menu()
	{
		MenuMaster.instance.LoadView("Airshow");
	}

	public void CreateCustomAerobaticFigureInfo()
	{
		RAnalytics.CustomEvent("EditCreate");
		CustomAerobaticFigureInfo customAerobaticFigureInfo = CustomAerobaticFigureInfo.Create();
		// A new figure goes to the front of the list and is saved both in the list and in its own
		// file.
		infos.Insert(0, customAerobaticFigureInfo);
		manager.SaveCustomAerobaticFigureInfos(infos);
		manager.SaveCustomAerobaticFigureInfo(customAerobaticFigureInfo);
		Level_AdditiveMode.Reset();
		Level_AdditiveMode.STATE = Level_AdditiveMode.State.BRIEFING;
		EditCustomAerobaticFigureInfo(customAerobaticFigureInfo, newFigure: true);
	}

	public void EditCustomAerobaticFigureInfo(CustomAerobaticFigureInfo info, bool newFigure = false)
	{
		string scenarioID;
		// Example: "Terracina" gives TE_ADDITIVE, and any unlisted or null location falls back to
		// RV.
		switch (info.location)
		{
		case "RAF Fairford":
			scenarioID = "FA";
			break;
		case "Terracina":
			scenarioID = "TE";
			break;
		case "Manerba":
			scenarioID = "MA";
			break;
		default:
			scenarioID = "RV";
			break;
		}
		scenarioID += "_ADDITIVE";
		// Stays null if no play box has that ID.
		Master.SelectedPlayBox = PlayBox.PlayBoxes.Where((PlayBox a) => a.ID == scenarioID).FirstOrDefault();
		Level_AdditiveMode.Reset();
		Level_AdditiveMode.info = info;
		// The maneuvers are loaded into the static Level_AdditiveMode.Maneuvers using FlyObject.
		manager.LoadCustomAerobaticFigureManeuvers(info, FlyObject, out Level_AdditiveMode.Maneuvers);
		// New figures start in BRIEFING and existing ones open in EDIT.
		if (newFigure)
		{
			Level_AdditiveMode.STATE = Level_AdditiveMode.State.BRIEFING;
		}
		else
		{
			Level_AdditiveMode.STATE = Level_AdditiveMode.State.EDIT;
		}
		MenuMaster.instance.LoadingBriefing.SetActive(true);
	}

	public void DeleteCustomAerobaticFigureInfo(CustomAerobaticFigureBox box)
	{
		// Deleting the selected item clears the selection and disables Play until another item is
		// chosen.
		if (box == lastSelectedBox)
		{
			lastSelectedBox = null;
			DisablePlay();
		}
		// The list entry is matched by fileName rather than by reference.
		CustomAerobaticFigureInfo info = infos.Find((CustomAerobaticFigureInfo i) => i.fileName == box.customAerobaticFigureInfo.fileName);
		manager.DeleteCustomAerobaticFigureInfo(info);
		if (manager.ExistSavedCustomAerobaticFigureManeuvers(info))
		{
			manager.DeleteCustomAerobaticFigureManeuvers(info);
		}
		infos.Remove(info);
		manager.SaveCustomAerobaticFigureInfos(infos);
		// The item is destroyed at once and the grid is repositioned 0.1 seconds later.
		NGUITools.DestroyImmediate(box.gameObject);
		Invoke("Reposition", 0.1f);
	}

	public void SelectCustomAerobaticFigureInfo(CustomAerobaticFigureBox box)
	{
		if (lastSelectedBox != null)
		{
			lastSelectedBox.SetSelected(false);
		}
		box.SetSelected(true);
		lastSelectedBox = box;
		descriptionBox.SetActive(true);
		EnablePlay();
		playAsCustomManeuversPanelScript.InitView(box.customAerobaticFigureInfo);
	}

	public void UpdateCustomAerobaticFigureInfo(CustomAerobaticFigureInfo info)
	{
		CustomAerobaticFigureInfo customAerobaticFigureInfo = infos.Find((CustomAerobaticFigureInfo i) => i.fileName == info.fileName);
		customAerobaticFigureInfo = info;
		// Writes the given info to its own file through the manager.
		manager.SaveCustomAerobaticFigureInfo(info);
	}

	public void Play()
	{
		RAnalytics.CustomEvent("EditPlay");
		string scenarioID;
		// Needs a selected box; same mapping as editing, so "Manerba" gives MA_PLAY_ADDITIVE.
		switch (lastSelectedBox.customAerobaticFigureInfo.location)
		{
		case "RAF Fairford":
			scenarioID = "FA";
			break;
		case "Terracina":
			scenarioID = "TE";
			break;
		case "Manerba":
			scenarioID = "MA";
			break;
		default:
			scenarioID = "RV";
			break;
		}
		scenarioID += "_PLAY_ADDITIVE";
		Master.SelectedPlayBox = PlayBox.PlayBoxes.Where((PlayBox a) => a.ID == scenarioID).FirstOrDefault();
		LevelCustomManeuver.figure = new CustomAerobaticFigure();
		LevelCustomManeuver.figure.info = lastSelectedBox.customAerobaticFigureInfo;
		// The fly objects reach the level through a static field.
		LevelCustomManeuver.FlyObject = FlyObject;
		MenuMaster.instance.LoadingBriefing.SetActive(true);
	}

	public void Meteo()
	{
		// Records CustomManeuver as MenuViewStore.SourceMenu before the Meteo view loads.
		MenuViewStore.SourceMenu = "CustomManeuver";
		MenuMaster.instance.LoadView("Meteo");
	}
}
