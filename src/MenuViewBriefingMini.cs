using UnityEngine;

/// <summary>
/// The briefing of one figure, opened over the airshow composer by its Detail: the figure's title
/// and its animated preview, flown as the role the player chose.
/// </summary>
public class MenuViewBriefingMini : MenuView
{
	public AerobaticFigure figure;
	public UILabel Title;
	public AerobaticFigureBriefingPlayer player;

	public override void InitView()
	{
		base.InitView();
		Title.text = figure.title;
		player.Build(figure, PlayerPrefs.GetInt(figure.name + "_defaultindex", figure.playAsDefault));
	}

	public override void Back()
	{
		player.Remove();
		base.Back();
	}
}
