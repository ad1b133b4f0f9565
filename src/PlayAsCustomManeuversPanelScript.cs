using UnityEngine;

/// <summary>
/// The pony the player flies in their own figure: a button per pony, the choice kept in the
/// figure's info.
/// </summary>
public class PlayAsCustomManeuversPanelScript : MonoBehaviour
{
	public UILabel ponyLabel;

	CustomAerobaticFigureInfo info;

	public void InitView(CustomAerobaticFigureInfo info)
	{
		this.info = info;
		Show();
	}

	public void PlayAs(string pony)
	{
		info.playAsPony = int.Parse(pony);
		CustomAerobaticFigureManager.GetInstance().SaveCustomAerobaticFigureInfo(info);
		Show();
	}

	void Show()
	{
		ponyLabel.text = Localization.Get("PLAY_AS_PONY") + " " + info.playAsPony;
	}
}
