using UnityEngine;

/// <summary>
/// The briefing shown in a level before the next mission: its title, and Play loads it.
/// </summary>
public class MenuViewBriefingInGame : MenuView
{
	// Set when the briefing leads back to the menu; the start button shows only then.
	public static bool goToMenu;

	public UILabel Title;

	public override void InitView()
	{
		base.InitView();
		Title.text = Master.SelectedPlayBox.FullTitleAndNumber;
	}

	public void Play()
	{
		MenuMaster.instance.LoadingBriefing.SetActive(true);
	}
}
