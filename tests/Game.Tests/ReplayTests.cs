/*
 * Loads levels through the Play helper, advances time with PlayerLoop and drives menu views by
 * sending their handler names through SendMessage. A flight is recorded while the level runs and
 * then replayed from the Replay or IstantReplay view, and is checked by the aircraft's pose, the
 * replay index and which view is open. A catapult launch and the cinema intro's captions and
 * camera handover are checked the same way.
 */
using UnityEngine;
using Xunit;

public class ReplayTests
{
	[Fact]
	public void TheFlightIsRecordedAndPlayedBackFromItsStartPoints()
	{
		Level level = Play.Level("REFUEL");
		// The same level object is reached as Level_Replay for its recording counters.
		Level_Replay replay = (Level_Replay)level;
		Aircraft aircraft = level.ActiveAircraft;
		Vector3 start = Level.FindGO(level.gameObject, "PlayerStart").transform.position;
		PlayerLoop.Run(10f);
		Vector3 end = aircraft.transform.position;
		level.Win();
		// Ten seconds of flight must leave more than 400 frames, so over 40 a second.
		Assert.True(replay.ReplayFrameCount > 400);

		MenuView view = Play.Open("Replay");
		Assert.True(Master.Replay);
		// Opening the replay puts the aircraft back within 10 of where the flight began.
		Assert.True(Vector3.Distance(start, aircraft.transform.position) < 10f);
		PlayerLoop.Frame();
		float thumb = view.transform.Find("Thumb").localPosition.x;
		PlayerLoop.Run(5f);
		Assert.True(view.transform.Find("Thumb").localPosition.x > thumb);
		Vector3 midway = aircraft.transform.position;
		// The chase camera follows the replayed aircraft.
		Assert.InRange(Vector3.Distance(level.MainCamera.transform.position, midway), 3f, 60f);
		// More than 100 from both the start and the end, so playback moved through the flight
		// rather than jumping to either end.
		Assert.True(Vector3.Distance(start, midway) > 100f && Vector3.Distance(end, midway) > 100f);

		// Paused, nothing moves; the fifth start point is four fifths in.
		view.gameObject.SendMessage("PlayPause");
		PlayerLoop.Run(1f);
		Assert.Equal(midway, aircraft.transform.position);
		view.gameObject.SendMessage("replay_play5Click");
		// Integer arithmetic: with 500 frames recorded, the fifth start point is index 500 * 4 / 5
		// = 400.
		Assert.Equal(replay.ReplayFrameCount * 4 / 5, replay.replayIndex);

		// The next camera goes to the cockpit.
		view.gameObject.SendMessage("View");
		Assert.Equal(1, level.currentView);

		view.gameObject.SendMessage("Back");
		Assert.False(Master.Replay);
		Assert.Equal("WinFreeFlight", Program.OpenView().name);
	}

	[Fact]
	public void TheInstantReplayStartsFromTheMissionsStartAndSkipLeavesIt()
	{
		Level level = Play.Level("REFUEL");
		PlayerLoop.Run(3f);
		level.GameOver("over");
		MenuMaster.instance.LoadView("IstantReplay");
		Assert.Equal(level.InstantReplayStartFrom, ((Level_Replay)level).replayIndex);
		PlayerLoop.Run(1f);
		Program.OpenView().gameObject.SendMessage("Skip");
		Assert.Equal("End", Program.OpenView().name);
		// Skipping leaves the game paused behind the End view, with a time scale of 0.
		Assert.Equal(0f, Time.timeScale);
	}
}

public class CarrierReplayTests
{
	[Fact]
	public void ACatapultLaunchIsReplayed()
	{
		Level level = Play.Level("CVN");
		Aircraft aircraft = level.ActiveAircraft;
		Carrier carrier = Object.FindObjectOfType<Carrier>();
		// Puts the aircraft 22.4 up in the carrier's own frame, turned as the carrier and standing
		// still, which the next line checks gives the INPONTE state.
		aircraft.SetPositionAndSpeed(carrier.transform.TransformPoint(new Vector3(0, 22.4f, 0)), carrier.transform.rotation, 0);
		Assert.Equal(eAereoState.INPONTE, aircraft.Stato);
		PlayerLoop.Run(1f);
		InputManager.ActiveInputManager.SetLancio();
		Assert.True(carrier.LaunchAudio.isPlaying);
		Assert.True(aircraft.Velocita >= aircraft.StallSpeed);
		PlayerLoop.Run(2f);
		level.Win();
		// Silenced here so that a playing launch sound afterwards can only come from the replay.
		carrier.LaunchAudio.Stop();

		MenuMaster.instance.LoadView("Replay");
		Assert.True(Play.Until(() => carrier.LaunchAudio.isPlaying, 4f));
	}
}

public class CinemaIntroTests
{
	[Fact]
	public void TheIntroPlaysItsCaptionsThenTheMissionGoesOn()
	{
		Level level = Play.Level("RV4");
		RCinemaIntro intro = RCinemaIntro.instance;
		UILabel caption = intro.text.label;
		Vector3 cameraStart = intro.Camera.transform.position;

		Assert.IsType<LevelStep_CinemaIntro>(level.CurrentStep);
		Assert.False(level.CameraGroup.activeSelf);
		Assert.False(MenuMaster.instance.GetView("InGame").gameObject.activeSelf);
		Assert.True(Play.Until(() => caption.text == "Rivolto air base", 3f));
		Assert.True(Play.Until(() => caption.text.EndsWith("Home of the national aerobatic team"), 8f));
		Assert.StartsWith("Rivolto air base", caption.text);
		Assert.Contains("\n", caption.text);

		Assert.True(Play.Until(() => level.CurrentStep is LevelStep_TakeOff, 10f));
		Assert.Equal(RCinemaIntro.State.FadeOut, intro.CurrentState);
		Assert.True(level.CameraGroup.activeSelf);
		Assert.True(MenuMaster.instance.GetView("InGame").gameObject.activeSelf);
		Assert.Equal("", caption.text);
		// The script flew the intro's camera, whose pose the game's cameras take over.
		Assert.NotEqual(cameraStart, intro.Camera.transform.position);
		Assert.Equal(intro.Camera.transform.position, level.CameraGroup.transform.position);

		// An intro with nothing to show hands the cameras back all the same.
		PlayerLoop.Run(3f);
		intro.ShowIntro("// nothing here\n");
		Assert.False(level.CameraGroup.activeSelf);
		Assert.True(Play.Until(() => level.CameraGroup.activeSelf, 5f));
	}
}
