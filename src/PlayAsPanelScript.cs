using UnityEngine;

/// <summary>
/// The pony the player flies in a figure of the airshow: a PANPlayAsButton per pony, available when
/// one of the figure's maneuvers lists it in playAsCollection. The choice is kept in PlayerPrefs as
/// &lt;figure&gt;_default (the pony) and &lt;figure&gt;_defaultindex (the maneuver flown), which the
/// airshow level reads.
/// </summary>
public class PlayAsPanelScript : MonoBehaviour
{
	AerobaticFigure figure;

	public void InitView(AerobaticFigure figure)
	{
		this.figure = figure;
		int index = PlayerPrefs.GetInt(figure.name + "_defaultindex", figure.playAsDefault);
		// As in the airshow level: the first pony of the maneuver's collection, else 1.
		int pony = 1;
		string collection = figure.Maneuvers[index].playAsCollection;
		if (!string.IsNullOrEmpty(collection))
			int.TryParse(collection.Split(';')[0], out pony);
		pony = PlayerPrefs.GetInt(figure.name + "_default", pony);
		foreach (PANPlayAsButton button in GetComponentsInChildren<PANPlayAsButton>(true))
		{
			button.SetAvailable(ManeuverOf(button.pony) >= 0);
			button.SetSelected(button.pony == pony);
		}
		UpdateMedals();
	}

	void PlayAs(PANPlayAsButton selected)
	{
		PlayerPrefs.SetInt(figure.name + "_default", selected.pony);
		PlayerPrefs.SetInt(figure.name + "_defaultindex", ManeuverOf(selected.pony));
		PlayerPrefs.Save();
		foreach (PANPlayAsButton button in GetComponentsInChildren<PANPlayAsButton>(true))
			button.SetSelected(button == selected);
		UpdateMedals();
	}

	/// <summary>The first maneuver whose playAsCollection lists the pony, or -1.</summary>
	int ManeuverOf(int pony)
	{
		for (int i = 0; i < figure.Maneuvers.Length; i++)
			if (System.Array.IndexOf((figure.Maneuvers[i].playAsCollection ?? "").Split(';'), pony.ToString()) >= 0)
				return i;
		return -1;
	}

	void UpdateMedals()
	{
		foreach (PANPlayAsMedalScript medal in GetComponentsInChildren<PANPlayAsMedalScript>(true))
			medal.UpdateMedal();
	}
}
