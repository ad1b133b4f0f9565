using UnityEngine;

/// <summary>
/// The end of a free flight or a flight mission: back to the menu, watch the replay, or fly again.
/// </summary>
public class MenuViewWinFreeFlight : MenuView
{
	public UILabel title;

	public void Menu()
	{
		Time.timeScale = 1;
		MenuMaster.PlaySceneLevel(Master.SceneMenu);
	}

	public virtual void Replay()
	{
		MenuMaster.instance.LoadView("Replay");
	}

	public virtual void Restart()
	{
		Time.timeScale = 1;
		MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
	}
}
