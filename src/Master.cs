using UnityEngine;

/// <summary>
/// The game's state and settings shared by the menu and the levels for the length of a run.
/// </summary>
public class Master
{
	// The menu scene, reloaded when a level ends.
	public static string SceneMenu = "Menu";

	// The view the menu reopens when its scene starts; empty opens the start view.
	public static string ActiveMenu;

	public static bool IntroMusicPlayed;

	// Banner and interstitial ads are shown only when set.
	public static bool Ads;

	public static PlayBox SelectedPlayBox;

	public static eGameState GameState;

	public static bool Paused;

	// Keyboard and mouse input instead of touches.
	public static bool InputKeyboard;
}
