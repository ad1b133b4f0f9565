using UnityEngine;
using System;

/// <summary>
/// The player's own figure as listed: its file, title, location, how long it lasts (seconds), when
/// it was last changed and the pony the player flies in it.
/// </summary>
[Serializable]
public class CustomAerobaticFigureInfo
{
	public string fileName;
	public string title;
	public string location;
	public float duration;
	public DateTime lastModificationDateTime;
	public int playAsPony;

	public static CustomAerobaticFigureInfo Create()
	{
		CustomAerobaticFigureInfo info = new CustomAerobaticFigureInfo();
		info.lastModificationDateTime = DateTime.Now;
		info.fileName = "figure_" + info.lastModificationDateTime.ToString("yyyyMMddHHmmssfff") + "_" + Guid.NewGuid().ToString("N").Substring(0, 6);
		info.title = Localization.Get("NEW_FIGURE");
		// New figures are set in the first scenario, as the CustomManeuvers view starts in.
		info.location = "Rivolto";
		// Flown as the first pony until the player picks another.
		info.playAsPony = 1;
		return info;
	}
}
