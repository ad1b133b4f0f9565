using UnityEngine;

/// <summary>
/// The view over a level while it is flown: the on-screen controls' frame, map and pause buttons.
/// </summary>
public class MenuViewInGame : MenuView
{
	public GameObject BtnMap;
	public GameObject PauseButton;

	/// <summary>Seconds as minutes and seconds, "mm:ss".</summary>
	public static string formatTime(float seconds)
	{
		int min = Mathf.FloorToInt(seconds / 60);
		int sec = Mathf.FloorToInt(seconds - min * 60);
		return string.Format("{0:00}:{1:00}", min, sec);
	}

	public void Pause()
	{
		InputManager.ActiveInputManager.SetPaused();
	}
}
