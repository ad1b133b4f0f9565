/*
 * Drives the additive recording mode end to end through the view system. Each test resets and
 * starts the program, opens views by name, sends them UnityEngine messages and advances the
 * simulated player loop. It then asserts on the saved figure or on the game state. Send looks up
 * the open view at the moment it is called, so after any step that changes the view, the test
 * checks Program.OpenView again. Saved roles are read back through CustomAerobaticFigureManager
 * into an array indexed by role.
 */
using UnityEngine;
using Xunit;

public class AdditiveTests
{
	/// <summary>
	/// Resolves the open view anew for each call, so the message goes to whichever view is on top
	/// at that moment. The three seconds of loop that follow let whatever the message starts play
	/// out before the caller asserts.
	/// </summary>
	static void Send(string message, string argument = null)
	{
		if (argument == null) Program.OpenView().gameObject.SendMessage(message);
		else Program.OpenView().gameObject.SendMessage(message, argument);
		PlayerLoop.Run(3f);
	}

	[Fact]
	public void RolesAreRecordedOneByOneAndSavedInTheFigure()
	{
		Play.Fresh();
		Play.Start();
		// The Meteo view's settings, at 06:00, reach the level.
		MenuView meteo = Play.Open("Meteo");
		// A slider value of 0.25 of the day is 6 of 24 hours, which the Hour assertion checks once
		// the level is built.
		meteo.transform.Find("Settings/Time").GetComponent<UISlider>().value = 0.25f;
		meteo.gameObject.SendMessage("Home");
		Play.Open("CustomManeuvers");
		Send("CreateCustomAerobaticFigureInfo");
		CustomAerobaticFigureInfo info = Level_AdditiveMode.info;
		Assert.Equal(6, TOD_Sky.Instance.Cycle.DateTime.Hour);

		// The first role is flown from the runway, timed from its Start however long the role
		// view waited, and ends with End Recording.
		Assert.Equal("AdditiveMode", Program.OpenView().name);
		// The ten-second idle before StartRecording is what the 0 to 0.2 second bound on the first
		// sample's time guards against.
		PlayerLoop.Run(10f);
		Send("StartRecording");
		InputManager.ActiveInputManager.setPotenza(1);
		GameObject.Find("Gui").transform.Find("Controls/Smoke").gameObject.SendMessage("OnClick");
		PlayerLoop.Run(27f);
		MenuMaster.instance.GetView("InGame").gameObject.SendMessage("OnEndRecordingPressed");
		PlayerLoop.Run(1f);
		Assert.Equal("WinAdditive", Program.OpenView().name);
		Maneuver[] saved;
		// The out array is filled by role index. The fresh GameObject slots are only the fly
		// objects the loaded maneuvers are bound to.
		CustomAerobaticFigureManager.GetInstance().LoadCustomAerobaticFigureManeuvers(info, new GameObject[3], out saved);
		Assert.NotNull(saved[0]);
		Assert.InRange(saved[0].recorded[0].time, 0f, 0.2f);
		Assert.True(saved[0].recorded[saved[0].recorded.Length - 1].smoke);
		// The last sample's time is the first role's length, the reference the solo's recording is
		// held to within one second.
		float first = saved[0].recorded[saved[0].recorded.Length - 1].time;

		// The solo is recorded next while the first role flies beside it; the recording ends with
		// the first role's.
		Send("RecordAs", "2");
		Assert.Equal("AdditiveMode", Program.OpenView().name);
		Assert.Equal("SOLO", Play.Label(Program.OpenView(), "Role"));
		Send("StartRecording");
		// The first role is replayed by an AircraftBot named after its index, 0.
		AircraftBot firstRole = Object.FindObjectOfType<AircraftBot>();
		Assert.Equal("0", firstRole.name);
		// Waits at most the first role's length plus five seconds for WinAdditive, so the
		// recording must stop by itself.
		Assert.True(Play.Until(() => Program.OpenView().name == "WinAdditive", first + 5));
		CustomAerobaticFigureManager.GetInstance().LoadCustomAerobaticFigureManeuvers(info, new GameObject[3], out saved);
		Assert.InRange(saved[2].recorded[0].time, 0f, 0.2f);
		Assert.InRange(saved[2].recorded[saved[2].recorded.Length - 1].time, first - 1, first + 1);
		Assert.Null(saved[1]);
	}

	[Fact]
	public void AnOwnFigureIsFlownAsTheChosenPonyAlongItsTrailAndScored()
	{
		Play.Fresh();
		Play.Start();
		Play.Open("CustomManeuvers");
		Send("CreateCustomAerobaticFigureInfo");
		Send("StartRecording");
		InputManager.ActiveInputManager.setPotenza(1);
		PlayerLoop.Run(12f);
		MenuMaster.instance.GetView("InGame").gameObject.SendMessage("OnEndRecordingPressed");
		PlayerLoop.Run(1f);

		// Back in the list, the saved figure is flown along its first role's trail and scored.
		Send("Menu");
		Program.OpenView().transform.Find("Description/PlayAs/Pony3").gameObject.SendMessage("OnClick");
		Send("Play");
		Assert.IsType<LevelCustomManeuver>(Level.ActiveLevel);
		Assert.Equal("PANFrecciaAs3", Master.SelectedPlayBox.aircraft);
		Send("StartMission");
		Assert.True(Play.Until(() => Master.GameState == eGameState.WIN, 20f));
		Assert.True(InGamePoints.instance.points > 0);
	}

	[Fact]
	public void FlyingAwayFromTheShowWarnsThenEndsTheRecording()
	{
		Play.Fresh();
		Play.Start();
		Play.Open("CustomManeuvers");
		Send("CreateCustomAerobaticFigureInfo");
		Send("StartRecording");
		Transform aircraft = Level.ActiveLevel.ActiveAircraft.transform;
		UILabel help = Manager.instance.BriefingHelp.text;

		// At 21000 along z only the warning shows and play goes on. At 23000 the game is over, so
		// the end limit lies between these two distances.
		aircraft.position = new Vector3(0, 500, 21000);
		PlayerLoop.Frame();
		Assert.Equal("You are leaving the show area.", help.text);
		Assert.Equal(eGameState.PLAYING, Master.GameState);
		aircraft.position = new Vector3(0, 500, 23000);
		PlayerLoop.Frame();
		Assert.Equal(eGameState.GAMEOVER, Master.GameState);
	}
}
