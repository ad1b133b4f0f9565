using UnityEngine;

/// <summary>
/// One of the player's figures in the CustomManeuvers list: its title, location and length, and
/// buttons that select, edit, rename and delete it through the list.
/// </summary>
public class CustomAerobaticFigureBox : MonoBehaviour
{
	public UILabel title;
	public UILabel location;
	public UILabel duration;
	public UISprite background;
	public UIInput titleInput;
	public CustomAerobaticFigureInfo customAerobaticFigureInfo;

	MenuViewCustomManeuvers owner;

	public void InitView(MenuViewCustomManeuvers owner, CustomAerobaticFigureInfo info)
	{
		this.owner = owner;
		customAerobaticFigureInfo = info;
		title.text = info.title;
		location.text = info.location;
		duration.text = MenuViewInGame.formatTime(info.duration);
		if (titleInput != null)
			titleInput.value = info.title;
		SetSelected(false);
	}

	public void SetSelected(bool selected)
	{
		background.spriteName = selected ? "CUSTOM_ITEM_SEL" : "CUSTOM_ITEM";
	}

	public void Select()
	{
		owner.SelectCustomAerobaticFigureInfo(this);
	}

	public void Edit()
	{
		owner.EditCustomAerobaticFigureInfo(customAerobaticFigureInfo);
	}

	public void Delete()
	{
		owner.DeleteCustomAerobaticFigureInfo(this);
	}

	/// <summary>The title typed in the input becomes the figure's title.</summary>
	public void Rename()
	{
		customAerobaticFigureInfo.title = titleInput.value;
		customAerobaticFigureInfo.lastModificationDateTime = System.DateTime.Now;
		title.text = customAerobaticFigureInfo.title;
		owner.UpdateCustomAerobaticFigureInfo(customAerobaticFigureInfo);
	}
}
