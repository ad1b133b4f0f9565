using UnityEngine;

/// <summary>
/// Pager of the airshow scenarios, one page each; the page is kept in PlayerPrefs "AIRSHOW_PANEL"
/// and the header buttons light up the current one.
/// </summary>
public class MenuViewAirshowPAN : MenuViewPageScroll
{
	public string[] playBoxScenarios;
	public AirshowHeaderButtonPAN[] headers;
	public UILabel scenarioTitle;

	public override void InitView()
	{
		currentPanel = PlayerPrefs.GetInt("AIRSHOW_PANEL", 0);
		base.InitView();
	}

	protected override void SetupPanel(int panel)
	{
		PlayerPrefs.SetInt("AIRSHOW_PANEL", panel);
		MenuViewMissionBoxList.PlayBoxScenarioName = playBoxScenarios[panel];
		scenarioTitle.text = Localization.Get(playBoxScenarios[panel].ToUpper());
	}

	public override int numOfPanel()
	{
		return playBoxScenarios.Length;
	}

	protected override void UpdateGraphicsPosition()
	{
		foreach (AirshowHeaderButtonPAN header in headers)
			header.UpdatePosition(currentPanel + position);
	}

	/// <summary>Slides to the page from the side of travel.</summary>
	public void showPanel(int panel)
	{
		if (panel == currentPanel)
			return;
		position = panel > currentPanel ? -0.1f : 0.1f;
		currentPanel = panel;
		SetupPanel(panel);
		targetPosition = 0;
		play = true;
		dragging = false;
		changingPage = true;
	}
}
