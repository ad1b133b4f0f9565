/*
 * Fills in the end-of-flight screen on top of MenuViewWinFreeFlight. The first InitView on an
 * instance sends one analytics event. While FIRST_ACCESS is still 1 it tries the first-time-only
 * tutorial event and sends ManouversEnd if that returns false; otherwise it sends ManouversEnd
 * directly. The title depends on the play box type. Menu returns either to the additive scene or
 * to the menu scene with a matching ActiveMenu.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuViewEnd : MenuViewWinFreeFlight
{
	public UISprite section;

	/// <summary>
	/// Localization keys indexed by Level_AdditiveMode.RecordingPosition, from 0 to 2.
	/// </summary>
	private string[] ruoli = new string[3] { "LINEA DAVANTI", "ROMBETTO", "SOLISTA" };

	/// <summary>
	/// Per-instance flag so later InitView calls send no more analytics.
	/// </summary>
	private bool firstTime = true;

	public override void InitView()
	{
		base.InitView();
		if (firstTime)
		{
			// A missing key defaults to 1, so a fresh install counts as first access.
			if (PlayerPrefs.GetInt("FIRST_ACCESS", 1) == 1)
			{
				string eventName = "TutorialMissionEnd";
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add("score", -1);
				// When the tutorial event is not sent, ManouversEnd is sent with score -1 instead.
				if (!RAnalytics.CustomEventFirstTimeOnly(eventName, dictionary))
				{
					eventName = "ManouversEnd";
					dictionary = new Dictionary<string, object>();
					dictionary.Add("level", Master.SelectedPlayBox.ScenarioName);
					dictionary.Add("mission_id", Master.SelectedPlayBox.ID);
					dictionary.Add("difficulty", Master.ControlMode);
					dictionary.Add("score", -1);
					RAnalytics.CustomEvent(eventName, dictionary);
				}
			}
			else
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add("level", Master.SelectedPlayBox.ScenarioName);
				dictionary.Add("mission_id", Master.SelectedPlayBox.ID);
				dictionary.Add("difficulty", Master.ControlMode);
				dictionary.Add("score", -1);
				RAnalytics.CustomEvent("ManouversEnd", dictionary);
			}
			firstTime = false;
		}
		if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.FlightSimulator)
		{
			section.spriteName = "PAN_BTN_HOME_Avvia";
		}
		if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Additive)
		{
			// Example: recording position 1 gives the figure title, " - ", then the localized
			// ROMBETTO.
			title.text = string.Format("{0} - {1}", Level_AdditiveMode.info.title, Localization.Get(ruoli[Level_AdditiveMode.RecordingPosition]));
		}
		else if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.PlayAdditive)
		{
			title.text = string.Format("{0} // {1}", LevelCustomManeuver.figure.info.location, LevelCustomManeuver.figure.info.title);
		}
		else if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.FlightSimulator)
		{
			// Only FS1 to FS4 set a title; any other level name leaves it unchanged.
			switch (Master.SelectedPlayBox.levelName)
			{
			case "FS1":
				title.text = Localization.Get("TAKEOFF");
				break;
			case "FS2":
				title.text = Localization.Get("LANDING");
				break;
			case "FS3":
				title.text = Localization.Get("RANDOM FLIGHT");
				break;
			case "FS4":
				title.text = Localization.Get("COMPLETE FLIGHT");
				break;
			}
		}
		else
		{
			title.text = Master.SelectedPlayBox.FullTitleAndNumber;
		}
	}

	public void Menu()
	{
		PlayerPrefs.SetInt("FIRST_ACCESS", 0);
		// Additive flights go straight back to their own scene in EDIT state.
		if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Additive)
		{
			Level_AdditiveMode.STATE = Level_AdditiveMode.State.EDIT;
			MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
			return;
		}
		if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.PlayAdditive)
		{
			Master.ActiveMenu = "CustomManeuvers";
		}
		else if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.FlightSimulator)
		{
			Master.ActiveMenu = "Simulator";
		}
		else if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Airshow)
		{
			Master.ActiveMenu = "AirshowComposer";
		}
		else
		{
			// Every other play box type returns to the airshow list.
			Master.ActiveMenu = "AirShowList";
		}
		MenuMaster.PlaySceneLevel(Master.SceneMenu);
	}

	public override void Replay()
	{
		if (PlayerPrefs.GetInt("FIRST_ACCESS", 1) == 1)
		{
			RAnalytics.CustomEventFirstTimeOnly("TutorialEndReplay");
		}
		base.Replay();
	}

	public override void Restart()
	{
		if (PlayerPrefs.GetInt("FIRST_ACCESS", 1) == 1)
		{
			// FIRST_ACCESS is cleared here and in Menu, but not in Replay.
			RAnalytics.CustomEventFirstTimeOnly("TutorialEndRestart");
			PlayerPrefs.SetInt("FIRST_ACCESS", 0);
		}
		base.Restart();
	}
}
