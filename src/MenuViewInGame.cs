using UnityEngine;

/// <summary>
/// The view over a level while it is flown: the on-screen controls' frame, map and pause buttons.
/// </summary>
public class MenuViewInGame : MenuView
{
	public GameObject BtnMap;
	public GameObject PauseButton;
	public GameObject EndRecordingButton;

	public bool ShowEndRecording
	{
		set { if (EndRecordingButton != null) EndRecordingButton.SetActive(value); }
	}

	/// <summary>The end-recording button: the level ends its recording.</summary>
	public void OnEndRecordingPressed()
	{
		Level.ActiveLevel.SendMessage("EndRecording", SendMessageOptions.DontRequireReceiver);
	}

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
		// The pause view resumes the flight or leaves for the menu.
		MenuMaster.instance.LoadView("Pause");
	}
}
