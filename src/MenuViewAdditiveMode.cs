using UnityEngine;

/// <summary>
/// Before a role of the player's own figure is recorded: the role to fly (the level reloads with
/// its aircraft; the roles already recorded fly beside it) and Start, which places the aircraft at
/// the figure's start and begins the recording.
/// </summary>
public class MenuViewAdditiveMode : MenuView
{
	public UILabel Role;

	// The level waits, recording nothing, while this view shows.
	public override void InitView()
	{
		base.InitView();
		Master.Paused = true;
		Role.text = Localization.Get("ADDITIVE_ROLE_" + Level_AdditiveMode.RecordingPosition);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		Master.Paused = false;
	}

	public void RecordAs(string role)
	{
		Level_AdditiveMode.RecordingPosition = int.Parse(role);
		Level_AdditiveMode.STATE = Level_AdditiveMode.State.REGISTER;
		MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
	}

	public void StartRecording()
	{
		Maneuver reference = Level_AdditiveMode.GetReferenceManeuver();
		if (reference != null)
		{
			Level_AdditiveMode.nextManeuver.StartPosition = reference.StartPosition;
			Level_AdditiveMode.nextManeuver.orientation = reference.orientation;
		}
		((Level_AdditiveMode)Level.ActiveLevel).RealInitMission();
	}
}
