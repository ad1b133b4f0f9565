using UnityEngine;

/// <summary>
/// After a role of the player's own figure is recorded, and when a saved figure is opened: the
/// recorded roles are saved into the figure's file; a role can be recorded (again), or the player
/// goes back to the figures.
/// </summary>
public class MenuViewWinAdditive : MenuViewAdditiveMode
{
	public override void InitView()
	{
		base.InitView();
		CustomAerobaticFigureInfo info = Level_AdditiveMode.info;
		// The figure lasts as long as its longest role.
		info.duration = 0;
		foreach (Maneuver maneuver in Level_AdditiveMode.Maneuvers)
			if (maneuver != null && maneuver.recorded.Length > 0)
				info.duration = Mathf.Max(info.duration, maneuver.recorded[maneuver.recorded.Length - 1].time);
		info.lastModificationDateTime = System.DateTime.Now;
		CustomAerobaticFigureManager manager = CustomAerobaticFigureManager.GetInstance();
		manager.SaveCustomAerobaticFigureInfo(info);
		manager.SaveCustomAerobaticFigureManeuvers(info, Level_AdditiveMode.Maneuvers);
	}

	public void Menu()
	{
		Time.timeScale = 1;
		Master.ActiveMenu = "CustomManeuvers";
		MenuMaster.PlaySceneLevel(Master.SceneMenu);
	}
}
