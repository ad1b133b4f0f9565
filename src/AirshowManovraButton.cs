using UnityEngine;

/// <summary>
/// A figure's button in the airshow composer. A figure is available once it has been flown
/// (isPlayed) or when it is free, and never while locked. A click selects it in the composer; a
/// click on the selected, available figure includes it in the show or leaves it out.
/// </summary>
public class AirshowManovraButton : MonoBehaviour
{
	public UISprite background;
	public UILabel numberLabel;

	protected bool isIncluded;
	protected AerobaticFigure figure;

	MenuViewComposeAirshow menu;
	bool available;
	bool selected;

	public void init(MenuViewComposeAirshow menu, int number, string key, bool isPlayed, bool isFreeBasic, bool isLocked, AerobaticFigure figure)
	{
		this.menu = menu;
		this.figure = figure;
		available = !isLocked && (isPlayed || isFreeBasic);
		numberLabel.text = number.ToString();
		UpdateState(false);
	}

	public bool IsAvailable
	{
		get { return available; }
	}

	public bool IsIncluded
	{
		get { return isIncluded; }
		set
		{
			isIncluded = value;
			UpdateState(selected);
		}
	}

	public virtual void UpdateState(bool selected)
	{
		this.selected = selected;
	}

	void OnClick()
	{
		if (selected && available)
		{
			IsIncluded = !isIncluded;
			if (!isIncluded)
				menu.Uninclude();
		}
		menu.SelectManovra(this);
		UpdateState(true);
	}
}
