/*
 * Checks the in-flight GUI and cameras against the simulated aircraft. Each test loads a level
 * through Play.Level and finds widgets under the Gui object by path. It feeds input through
 * Input.acceleration, Input.touches, slider values or UnityEngine messages, and advances the
 * player loop before asserting. Gui and Label resolve their path on every call, so they follow the
 * hierarchy the current level built. Pause, tutorial cues, camera views and touch panning are
 * covered alongside the instruments.
 */
using UnityEngine;
using Xunit;

public class CockpitTests
{
	static Transform Gui(string path)
	{
		return GameObject.Find("Gui").transform.Find(path);
	}

	static string Label(string path)
	{
		return Gui(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void InstrumentsFollowTheClimbingAircraft()
	{
		Level level = Play.Level("REFUEL");
		Aircraft aircraft = level.ActiveAircraft;
		PlayerLoop.Run(1f);
		// The baseline is read only after one second, once the GUI has had frames to fill the
		// label.
		int altitude = int.Parse(Label("Altitude"));
		float needle = Gui("VerticalSpeed").localPosition.y;

		// A positive y in the device acceleration is the pull input here; the assertions below
		// need the altitude to rise over the next five seconds.
		Input.acceleration = new Vector3(0, 0.2f, -1);
		PlayerLoop.Run(5f);
		Assert.True(int.Parse(Label("Altitude")) > altitude);
		// The label shows the altitude divided by 0.3048, that is, metres turned into feet, and
		// may differ from it by up to 200.
		Assert.Equal((int)(aircraft.Altitude / 0.3048f), int.Parse(Label("Altitude")), 200f);
		Assert.True(Gui("VerticalSpeed").localPosition.y > needle);
		// The compass strip moves 20 units against each degree of heading, and must match within
		// one unit.
		Assert.Equal(-StateManager.ActiveStateManager.AircraftEulerAngles.y * 20, Gui("Compass").localPosition.x, 1f);
		// The clock shows 00:06 after the one plus five seconds run so far.
		Assert.Equal("00:06", Label("Clock"));
		Assert.Equal(string.Format("{0:HH:mm}", TOD_Sky.Instance.Cycle.DateTime), Label("UTC"));

		// Fuel bands: a nearly empty tank shows the lowest picture but one.
		aircraft.FuelLeft = aircraft.InitialFuel * 0.1f;
		PlayerLoop.Run(0.1f);
		// The test calls UpdateImmediate rather than waiting for frames to change the sprite.
		Gui("Fuel").GetComponent<GUIFuel>().UpdateImmediate();
		Assert.Equal("FUEL_1", Gui("Fuel").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void ControlsDriveTheInputsAndTheGearSwitchRefusesWhenItMust()
	{
		Level level = Play.Level("FS4");
		Transform gear = Gui("Controls/Gear");

		// In FS4 the smoke control is hidden and the gear switch is shown.
		Assert.False(Gui("Controls/Smoke").gameObject.activeSelf);
		Assert.True(gear.gameObject.activeSelf);
		Gui("Controls/Throttle").GetComponent<UISlider>().value = 0.7f;
		// The slider writes straight into Potenza, with no frame in between.
		Assert.Equal(0.7f, InputManager.ActiveInputManager.Potenza);

		// On the ground the switch moves but the gear stays down, and the switch shows it.
		gear.gameObject.SendMessage("OnClick");
		Assert.Equal(eGearState.DOWN, level.ActiveAircraft.LandingGearState);
		Assert.False(gear.GetComponent<SingleControlManager_SwitchGear>().Checked);

		// With full controls, too fast to move the gear: a warning shows for two seconds.
		StateManager.ActiveStateManager.ControlMode = 2;
		level.ActiveAircraft.Velocita = 200;
		// One frame lets the new speed reach whatever state the gear switch reads before the
		// click.
		PlayerLoop.Frame();
		gear.gameObject.SendMessage("OnClick");
		Assert.True(gear.Find("speedEvidence").gameObject.activeSelf);
		Assert.True(gear.GetComponent<AudioSource>().isPlaying);
		// 2.5 seconds outlasts the two-second warning.
		PlayerLoop.Run(2.5f);
		Assert.False(gear.Find("speedEvidence").gameObject.activeSelf);

		// An autopilot's throttle shows on the slider without taking it from the player.
		GUI_ThrottleSlider_NGUI throttle = Gui("Controls/Throttle").GetComponent<GUI_ThrottleSlider_NGUI>();
		throttle.AutoLocked = true;
		InputManager.ActiveInputManager.Potenza = 0.3f;
		// setByCurrentState copies Potenza into the slider while AutoLocked stays set. Only a
		// slider change made by the player afterwards clears it.
		throttle.setByCurrentState();
		Assert.Equal(0.3f, Gui("Controls/Throttle").GetComponent<UISlider>().value, 3);
		Assert.True(throttle.AutoLocked);
		Gui("Controls/Throttle").GetComponent<UISlider>().value = 0.9f;
		Assert.False(throttle.AutoLocked);

		// In the air the gear moves only with take-off flaps; a rudder pedal yaws while held.
		StateManager.ActiveStateManager.ControlMode = 0;
		// ControlMode 0, with the aircraft placed 500 up at speed 100, puts it in the air for the
		// gear rules.
		level.ActiveAircraft.SetPositionAndSpeed(new Vector3(0, 500, 0), Quaternion.identity, 100);
		gear.gameObject.SendMessage("OnClick");
		Assert.Equal(eGearState.DOWN, level.ActiveAircraft.LandingGearState);
		// A sideways drag on the flaps control selects take-off flaps, as in FlightTests.
		FlightTests.Drag(Gui("Controls/Flaps").gameObject, new Vector2(20, 0));
		gear.gameObject.SendMessage("OnClick");
		Assert.Equal(eGearState.UP, level.ActiveAircraft.LandingGearState);
		float heading = level.ActiveAircraft.transform.eulerAngles.y;
		Gui("Controls/RightRudder").gameObject.SendMessage("OnPress", true);
		PlayerLoop.Run(1f);
		Gui("Controls/RightRudder").gameObject.SendMessage("OnPress", false);
		// The yaw remains after release while Rudder is back at zero, so the pedal commands only
		// while it is pressed.
		Assert.True(Mathf.DeltaAngle(heading, level.ActiveAircraft.transform.eulerAngles.y) > 2f);
		Assert.Equal(0f, InputManager.ActiveInputManager.Rudder);
	}

	[Fact]
	public void ThePauseButtonPausesAndItsViewResumesOrLeavesForTheMenu()
	{
		Play.Level("FS3");
		// The same Pause object both pauses the game and opens the Pause view. Resume brings back
		// InGame.
		GameObject.Find("Pause").SendMessage("OnClick");
		Assert.True(Master.Paused);
		Assert.Equal("Pause", Program.OpenView().name);
		Program.OpenView().transform.Find("Resume").gameObject.SendMessage("OnClick");
		Assert.False(Master.Paused);
		Assert.Equal("InGame", Program.OpenView().name);

		GameObject.Find("Pause").SendMessage("OnClick");
		Program.OpenView().transform.Find("Menu").gameObject.SendMessage("OnClick");
		// One second lets the Menu scene load before loadedLevelName is read.
		PlayerLoop.Run(1f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialCuesPulseAControlUntilStopped()
	{
		Play.Level("FS4");
		SingleControlManager throttle = Level.ActiveLevel.SingleControls["Throttle"];
		UIWidget thumb = throttle.transform.Find("Thumb").GetComponent<UIWidget>();

		// Evidence shows the child named by its argument and tints the thumb over time.
		// StopEvidence hides that child and puts the colour back to white.
		throttle.Evidence("up");
		Assert.True(thumb.transform.Find("up").gameObject.activeSelf);
		PlayerLoop.Run(0.25f);
		Assert.NotEqual(Color.white, thumb.color);
		throttle.StopEvidence();
		Assert.False(thumb.transform.Find("up").gameObject.activeSelf);
		Assert.Equal(Color.white, thumb.color);
	}

	[Fact]
	public void TheChaseCameraFollowsAndTheWinOrbitsTheAircraft()
	{
		Level level = Play.Level("REFUEL");
		Transform camera = level.CameraGroup.transform.GetChild(0);
		PlayerLoop.Run(3f);

		Transform aircraft = level.ActiveAircraft.transform;
		// InverseTransformPoint gives the camera's position in the aircraft's frame, where
		// negative z is behind it.
		Vector3 offset = aircraft.InverseTransformPoint(camera.position);
		Assert.True(offset.z < 0, "camera behind the aircraft");
		Assert.InRange((camera.position - aircraft.position).magnitude, 3f, 60f);

		// Winning swaps CameraSmooth for RotateAR2 on the camera group and opens WinFreeFlight.
		level.Win();
		Assert.True(level.CameraGroup.GetComponent<RotateAR2>().enabled);
		Assert.False(level.CameraGroup.GetComponent<CameraSmooth>().enabled);
		Assert.Equal("WinFreeFlight", Program.OpenView().name);
	}
}

public class ViewTests
{
	[Fact]
	public void ViewsSwitchBetweenChaseCockpitAndTheAircraftsCameras()
	{
		Level level = Play.Level("REFUEL");
		Transform camera = level.MainCamera.transform;

		// SetView reparents the main camera. View 1 puts it under the cockpit camera with the
		// cockpit shown, view 2 onto the aircraft's TailCamera, and view 0 back under the camera
		// group.
		level.SetView(1);
		Assert.True(level.Cockpit.activeSelf);
		Assert.Equal(level.CockpitCamera.transform, camera.parent);
		level.SetView(2);
		Assert.False(level.Cockpit.activeSelf);
		Assert.Equal(level.ActiveAircraft.transform.Find("TailCamera"), camera.parent);
		Assert.Equal(level.ActiveAircraft.transform.Find("TailCamera").position, camera.position);
		level.SetView(0);
		Assert.Equal(level.CameraGroup.transform, camera.parent);
		// The target camera looks from the aircraft at the step's target.
		PlayerLoop.Run(0.1f);
		Transform targetCamera = GameObject.Find("TargetCamera").transform;
		Vector3 toTarget = level.CurrentStep.TargetGO.transform.position - targetCamera.position;
		Assert.True(Vector3.Angle(targetCamera.forward, toTarget) < 1f);
	}
}

public class TouchCameraTests
{
	/// <summary>
	/// Replaces all touches with a single finger 1 at height 300 and runs one frame, so the input
	/// code sees each phase in turn.
	/// </summary>
	static void Touch(TouchPhase phase, float x)
	{
		Input.touches = new[] { new Touch { fingerId = 1, phase = phase, position = new Vector2(x, 300) } };
		PlayerLoop.Frame();
	}

	[Fact]
	public void ADragPansTheCameraAndATapCentresIt()
	{
		Play.Level("REFUEL");
		try
		{
			// A 400-pixel drag to the right sends PanAngle.x below -0.5.
			Touch(TouchPhase.Began, 300);
			Touch(TouchPhase.Moved, 700);
			Touch(TouchPhase.Ended, 700);
			Input.touches = new Touch[0];
			PlayerLoop.Run(2f);
			Assert.True(InputManager.ActiveInputManager.PanAngle.x < -0.5f);
			// The chase camera swings round the aircraft.
			Assert.True(Level.ActiveLevel.MainCamera.transform.localPosition.magnitude > 1f);

			// A tap with no movement brings PanAngle.x back within 0.05 of zero.
			Touch(TouchPhase.Began, 300);
			Touch(TouchPhase.Ended, 300);
			Input.touches = new Touch[0];
			PlayerLoop.Run(2f);
			Assert.InRange(InputManager.ActiveInputManager.PanAngle.x, -0.05f, 0.05f);

			// A second finger pinches from where the dragging finger is now: held apart, no zoom.
			Touch(TouchPhase.Began, 300);
			Touch(TouchPhase.Moved, 500);
			// Finger 1 rests at 500 when finger 2 lands at 700, and both then stay 200 apart, so
			// Zoom must stay near zero.
			Input.touches = new[] { new Touch { fingerId = 1, phase = TouchPhase.Stationary, position = new Vector2(500, 300) }, new Touch { fingerId = 2, phase = TouchPhase.Began, position = new Vector2(700, 300) } };
			PlayerLoop.Frame();
			Input.touches = new[] { new Touch { fingerId = 1, phase = TouchPhase.Moved, position = new Vector2(500, 300) }, new Touch { fingerId = 2, phase = TouchPhase.Stationary, position = new Vector2(700, 300) } };
			PlayerLoop.Run(1f);
			Assert.InRange(InputManager.ActiveInputManager.Zoom, -0.05f, 0.05f);
		}
		finally
		{
			// Input.touches is static, so it is cleared in finally to keep a failing assertion
			// from leaving fingers down for later tests.
			Input.touches = new Touch[0];
		}
	}
}
