using UnityEngine;

/// <summary>
/// The briefing shown in a level before the next mission.
/// </summary>
public class MenuViewBriefingInGame : MenuView
{
	// Set when the briefing leads back to the menu; the start button shows only then.
	public static bool goToMenu;
}
