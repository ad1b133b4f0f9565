/*
 * Menu view that shows a pilot sprite only when the active level is a standard maneuver, and
 * starts the active level's mission on request.
 */
using UnityEngine;

public class MenuViewGameIntro: MenuView
{
	public UISprite SprPilot;

	public override void InitView()
	{
		base.InitView();
		if (Level.ActiveLevel as Level_StandardManeuver != null)
		{
			// The sprite name is built from the level's pony value, so pony 3 selects
			// "PAN_PILOTI_2016_3_trasp".
			SprPilot.spriteName = string.Format("PAN_PILOTI_2016_{0}_trasp", (Level.ActiveLevel as Level_StandardManeuver).pony);
			SprPilot.gameObject.SetActive (true); 
		}
	}

	public void StartMission()
	{	
		Level.ActiveLevel.StartMission();
	}
}
