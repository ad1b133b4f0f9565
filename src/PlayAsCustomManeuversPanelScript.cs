using UnityEngine;

/// <summary>
/// The pony the player flies in their own figure: a PANPlayAsButton per pony, the choice kept in
/// the figure's info.
/// </summary>
public class PlayAsCustomManeuversPanelScript : MonoBehaviour
{
	public UILabel ponyLabel;

	CustomAerobaticFigureInfo info;

	public void InitView(CustomAerobaticFigureInfo info)
	{
		this.info = info;
		foreach (PANPlayAsButton button in GetComponentsInChildren<PANPlayAsButton>(true))
			button.SetAvailable(true);
		Show();
	}

	void PlayAs(PANPlayAsButton selected)
	{
		info.playAsPony = selected.pony;
		CustomAerobaticFigureManager.GetInstance().SaveCustomAerobaticFigureInfo(info);
		Show();
	}

	void Show()
	{
		ponyLabel.text = Localization.Get("PLAY_AS_PONY") + " " + info.playAsPony;
		foreach (PANPlayAsButton button in GetComponentsInChildren<PANPlayAsButton>(true))
			button.SetSelected(button.pony == info.playAsPony);
	}
}
