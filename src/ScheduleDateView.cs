/*
 * Draws one row of a schedule list by filling three labels from a ScheduleDates.Date. Clicks go to
 * the owning MenuViewSchedules, which calls Select or Unselect to swap the background sprite and
 * depth.
 */
using UnityEngine;

public class ScheduleDateView : MonoBehaviour
{
	public MenuViewSchedules menu;
	public UISprite background;
	public UILabel dateName;
	public UILabel eventName;
	public UILabel location;

	[HideInInspector]
	public ScheduleDates.Date date;
	/// <summary>
	/// Set by InitFromData and restored by Unselect.
	/// </summary>
	string originalBackground;
	[HideInInspector]
	public int y;

	public void InitFromData(ScheduleDates.Date _date, int i, int y)
	{
		background.spriteName = originalBackground = (i&1) == 0 ? "BA_SHOW_Item1" : "BA_SHOW_Item1";
		date = _date;
		dateName.text = date.date;
		eventName.text = date.eventname;
		location.text = date.locationname;
	}

	public void OnClick()
	{
		menu.selectSchedule(this);
	}

	public void Unselect()
	{
		background.spriteName = originalBackground;
		background.depth = 0;
	}

	public void Select()
	{
		background.spriteName = "BA_SHOW_Item_SEL";
		background.depth = 3;
	}
}
