/*
 * Drives whole missions through Play.Level, which starts a fresh menu, plays a play box, presses
 * start on the game intro if it shows and returns the active Level. The tests then place the
 * aircraft with SetPositionAndSpeed and step the simulated loop with PlayerLoop.Frame, Run or
 * Play.Until. Meanwhile they watch Level.CurrentStep advance through Level.Steps, along with the
 * game state and the open menu view. GateTests and TrafficTests build gate and waypoint objects by
 * hand inside a running REFUEL level and check how flying through their triggers changes the step
 * or the traffic's target.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void FlightMissionLoadsItsSceneStartsOnTheRunwayAndReturnsToTheMenu()
	{
		Level level = Play.Level("FS4");

		Assert.IsType<Level_BL3>(level);
		Assert.Empty(PlayerLoop.Errors);
		Assert.Equal("Rivolto", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.IsType<Aircraft_PAN>(level.ActiveAircraft);
		Assert.Equal(eGameState.PLAYING, Master.GameState);
		Assert.Equal("InGame", Program.OpenView().name);
		// On the ground at LIPI's take-off point, gear down, with the take-off call on the radio.
		Vector3 takeoff = GameObject.Find("LIPI").transform.Find("TakeoffTag").position;
		Assert.True(Vector3.Distance(takeoff, level.ActiveAircraft.transform.position) < 1f);
		Assert.Equal(eAereoState.ATERRA, level.ActiveAircraft.Stato);
		Assert.IsType<LevelStep_TakeOff>(level.CurrentStep);
		Assert.Equal("Cleared for take-off. Climb out of the airfield.", level.CurrentStep.Message.text);
		Assert.True(level.GUIMessage.gameObject.activeSelf);

		// The recorded menu is set to Info, yet the asserts after returning expect Simulator, the
		// view chosen for this kind of mission.
		Master.ActiveMenu = "Info";
		// At 100 m with the nose pitched 30° down (a positive Euler x turns forward downward), at
		// speed 100 and with the tilt input held, the flight must reach game over within five
		// simulated seconds.
		level.ActiveAircraft.SetPositionAndSpeed(new Vector3(0, 100, 0), Quaternion.Euler(30, 0, 0), 100);
		Input.acceleration = new Vector3(0, -0.5f, -1);
		// Play.Until steps frames of PlayerLoop.FrameTime until the condition holds or the time
		// runs out, then returns the condition's last value.
		Assert.True(Play.Until(() => Master.GameState == eGameState.GAMEOVER, 5f));
		Assert.True(Play.Until(() => Program.OpenView().name == "End", 5f));
		Assert.Equal("COMPLETE FLIGHT", Play.Label(Program.OpenView(), "Title"));
		// The End view's Menu handler loads the menu scene; one second of loop gives the load time
		// to finish before the scene name is checked.
		Program.OpenView().gameObject.SendMessage("Menu");
		PlayerLoop.Run(1f);
		Assert.Equal(Master.SceneMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// A flight-simulator mission returns to the simulator's missions.
		Assert.Equal("Simulator", Program.OpenView().name);
	}

	[Fact]
	public void AMissionWithoutItsOwnStartWaitsOnTheGameIntro()
	{
		Play.Fresh();
		Play.Start();
		// REFUEL is started through the loading briefing rather than Program.Play, and no step is
		// current until the intro's StartMission handler runs.
		Master.SelectedPlayBox = PlayBox.PlayBoxes.Find(p => p.ID == "REFUEL");
		MenuMaster.instance.LoadingBriefing.SetActive(true);
		PlayerLoop.Run(1f);

		Assert.Equal("GameIntro", Program.OpenView().name);
		Assert.Null(Level.ActiveLevel.CurrentStep);
		Program.OpenView().gameObject.SendMessage("StartMission");
		Assert.IsType<LevelStep_Refuel>(Level.ActiveLevel.CurrentStep);
		Assert.Equal("InGame", Program.OpenView().name);
	}

	[Fact]
	public void WaypointRouteRunsItsStepsInOrderAndWinsOnLanding()
	{
		Level level = Play.Level("FS4");
		Aircraft aircraft = level.ActiveAircraft;
		// Sized to the step count, so the sequence compare at the end also requires the route to
		// have exactly seven steps.
		string[] seen = new string[level.Steps.Count];
		// The first waypoint's marker shows large from afar and shrinks as the aircraft closes in.
		Transform marker = level.transform.Find("WP1/Marker");
		// One frame lets the marker set its scale for the aircraft's distance on the runway.
		PlayerLoop.Frame();
		Assert.Equal(new Vector3(20, 50, 20), marker.localScale);

		// Each step is met by putting the aircraft where it asks to be.
		for (int i = 0; i < level.Steps.Count; i++)
		{
			// Each pass records the step's message and checks that steps are taken in list order.
			LevelStep step = level.CurrentStep;
			seen[i] = step.Message.text;
			Assert.Same(level.Steps[i], step);
			// Take-off is met at 500 m, 3000 m along z, at speed 120.
			if (step is LevelStep_TakeOff)
				aircraft.SetPositionAndSpeed(new Vector3(0, 500, 3000), Quaternion.identity, 120);
			else if (step is LevelStep_FlyTo)
			{
				// Fly-to steps are met 500 m short of the target along z, at speed 120; one frame
				// later the WP1 marker must have shrunk below 4.
				aircraft.SetPositionAndSpeed(step.TargetGO.transform.position + new Vector3(0, 0, -500), Quaternion.identity, 120);
				PlayerLoop.Frame();
				if (step.TargetGO == marker.parent.gameObject)
					Assert.True(marker.localScale.x < 4);
			}
			else if (step is LevelStep_LandingAirbase)
				aircraft.SetPositionAndSpeed(step.TargetGO.transform.position, Quaternion.identity, 0);
			// Waits up to 15 s for the step to be replaced; the message names the index that
			// stalled.
			Assert.True(Play.Until(() => level.CurrentStep != step, 15f), "step " + i + " did not complete");
		}

		// The expected texts go through Localization.Get, so the comparison holds for whichever
		// language is active.
		Assert.Equal(new[] { "msg_takeoffairbase", "msg_bl3_wp1", "msg_bl3_wp2", "msg_bl3_wp2_a", "msg_bl3_wp3", "msg_bl3_wp3_a", "msg_landonairbase" }
			.Select(Localization.Get), seen);
		Assert.Equal(eGameState.WIN, Master.GameState);
		Assert.Equal("WinFreeFlight", Program.OpenView().name);
	}

	[Fact]
	public void StepsWaitForTheirConditions()
	{
		Level level = Play.Level("FS4");
		Aircraft aircraft = level.ActiveAircraft;
		LevelStep takeoff = level.CurrentStep;

		// Airborne over the airfield is not yet a take-off; rolling on the ground never is.
		aircraft.SetPositionAndSpeed(new Vector3(0, 300, 0), Quaternion.identity, 120);
		// Half a second at 300 m above the origin must leave take-off pending; so must rolling at
		// 50 on the ground 5000 m out.
		PlayerLoop.Run(0.5f);
		Assert.Same(takeoff, level.CurrentStep);
		aircraft.SetPositionAndSpeed(new Vector3(0, 0, 5000), Quaternion.identity, 50);
		PlayerLoop.Run(0.5f);
		Assert.Same(takeoff, level.CurrentStep);

		// A landing still rolling fast does not complete.
		level.Steps.RemoveRange(1, 5);
		// With indices 1–5 removed from the seven steps, only take-off and landing remain, so
		// meeting take-off leads straight to landing.
		aircraft.SetPositionAndSpeed(new Vector3(0, 500, 3000), Quaternion.identity, 120);
		Assert.True(Play.Until(() => level.CurrentStep is LevelStep_LandingAirbase, 2f));
		// Touching down at 60 on the airfield is not enough to land; full airbrake then has to
		// slow the aircraft to a win within 30 s.
		aircraft.SetPositionAndSpeed(new Vector3(0, 0, 0), Quaternion.identity, 60);
		PlayerLoop.Run(0.2f);
		Assert.IsType<LevelStep_LandingAirbase>(level.CurrentStep);
		InputManager.ActiveInputManager.setAirbrake(1);
		Assert.True(Play.Until(() => Master.GameState == eGameState.WIN, 30f));
	}

	[Fact]
	public void RefuelMissionSetsFuelToHalfAndTheTankerFillsIt()
	{
		Level level = Play.Level("REFUEL");
		Aircraft aircraft = level.ActiveAircraft;

		Assert.Equal(eAereoState.INVOLO, aircraft.Stato);
		// The mission starts airborne with the fuel already lowered, and it burns to 3300 or below
		// within two seconds, ending between 3290 and 3300.
		Assert.True(Play.Until(() => aircraft.FuelLeft <= 3300f, 2f));
		Assert.InRange(aircraft.FuelLeft, 3290f, 3300f);
		// The fuel gauge sprite is read from the Gui object's Fuel child.
		Assert.Equal("FUEL_4", GameObject.Find("Gui").transform.Find("Fuel").GetComponent<UISprite>().spriteName);

		// The tanker object comes from the Level_Refuel's WR field.
		GameObject tanker = ((Level_Refuel)level).WR;
		Assert.IsType<LevelStep_Refuel>(level.CurrentStep);
		// Three kilometres behind the tanker is too far; 0.2 s there leaves the refuel step
		// current.
		aircraft.SetPositionAndSpeed(tanker.transform.position + new Vector3(0, 0, -3000), Quaternion.identity, 150);
		PlayerLoop.Run(0.2f);
		Assert.IsType<LevelStep_Refuel>(level.CurrentStep);
		// At 200 m behind, the step gives way to a fly-to within a second and the tank is back at
		// InitialFuel, compared at zero decimal places.
		aircraft.SetPositionAndSpeed(tanker.transform.position + new Vector3(0, 0, -200), Quaternion.identity, 150);
		Assert.True(Play.Until(() => level.CurrentStep is LevelStep_FlyTo, 1f));
		// The assertion compares the two values after rounding them to whole numbers.
		Assert.Equal(aircraft.InitialFuel, aircraft.FuelLeft, 0);
	}

	[Fact]
	public void LandingMissionStartsOnTheApproachToTheIls()
	{
		Level level = Play.Level("FS2");
		Aircraft aircraft = level.ActiveAircraft;
		// The first ILS registered in RW_ILS.AllILSs serves as the reference, and the offset runs
		// from it to the aircraft.
		Transform ils = RW_ILS.AllILSs.First().transform;
		Vector3 offset = aircraft.transform.position - ils.position;

		Assert.Equal(eAereoState.INVOLO, aircraft.Stato);
		// The spawn must be 990–2000 m above the ILS and 9–16.5 km from it on the horizontal
		// plane.
		Assert.InRange(offset.y, 990, 2000);
		Assert.InRange(new Vector3(offset.x, 0, offset.z).magnitude, 9000, 16500);
		// Out along the approach, facing back towards the runway.
		Assert.True(Vector3.Dot(offset, ils.forward) > 0);
		// The first dot product puts the aircraft ahead of the ILS along its forward axis; the
		// second checks that the nose points back at it.
		Assert.True(Vector3.Dot(aircraft.transform.forward, -offset) > 0);
		Assert.IsType<LevelStep_FlyTo>(level.CurrentStep);
	}
}

public class GateTests
{
	static GameObject Gate(string name, Vector3 at)
	{
		GameObject gate = new GameObject(name);
		gate.transform.position = at;
		// A trigger box 300 × 300 wide and 4 deep makes a thin gate across the flight path.
		gate.AddComponent<BoxCollider>().isTrigger = true;
		gate.GetComponent<BoxCollider>().size = new Vector3(300, 300, 4);
		gate.AddComponent<Gate>();
		return gate;
	}

	[Fact]
	public void FlyingThroughTheStepsGatePassesItOtherGatesDoNot()
	{
		Level level = Play.Level("REFUEL");
		Transform aircraft = level.ActiveAircraft.transform;
		Vector3 start = aircraft.position;
		// Both gates lie on the aircraft's heading, 400 and 800 m ahead, so the untargeted one is
		// flown through first.
		GameObject other = Gate("Other", start + aircraft.forward * 400);
		GameObject target = Gate("Target", start + aircraft.forward * 800);
		// The refuel step becomes a gate step.
		LevelStep_Gate step = new LevelStep_Gate();
		step.TargetGO = target;
		// Replaces the current step in place by its index, so the level treats the new gate step
		// as current.
		level.Steps[level.Steps.IndexOf(level.CurrentStep)] = step;

		// After 500 m the aircraft has crossed only the other gate, which must not count.
		Assert.True(Play.Until(() => Vector3.Distance(start, aircraft.position) > 500, 10f));
		Assert.False(step.Accomplished);
		// Passing the target gate completes the step and the level moves past it.
		Assert.True(Play.Until(() => level.CurrentStep != step, 10f));
		Assert.True(step.Accomplished);
	}
}

public class TrafficTests
{
	static TrajectoryTriggerAircraft2 Waypoint(string name, Vector3 at, Transform next)
	{
		GameObject waypoint = new GameObject(name);
		waypoint.transform.position = at;
		// A 200 m cube trigger the traffic flies into.
		BoxCollider box = waypoint.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(200, 200, 200);
		// The trigger reacts to a collider named Body; on contact it hands on NextTarget and sets
		// the speed to 60.
		TrajectoryTriggerAircraft2 trigger = waypoint.AddComponent<TrajectoryTriggerAircraft2>();
		trigger.TriggerColliderName = "Body";
		trigger.NextTarget = next;
		trigger.OverridesSpeed = true;
		trigger.TargetSpeed = 60;
		return trigger;
	}

	[Fact]
	public void ScriptedTrafficFliesToEachWaypointItsTriggerHandsOn()
	{
		Level level = Play.Level("REFUEL");
		Vector3 from = level.ActiveAircraft.transform.position + new Vector3(3000, 500, 0);
		Transform last = new GameObject("Last").transform;
		last.position = from + new Vector3(2000, 0, 1000);
		TrajectoryTriggerAircraft2 first = Waypoint("First", from + new Vector3(0, 0, 1000), last);

		GameObject traffic = new GameObject("Traffic");
		// The object stays inactive while components and fields are set up; Unity runs Awake on
		// activation, so the controller first starts with its target and speeds already in place.
		traffic.SetActive(false);
		traffic.transform.position = from;
		TrajectoryControllerAircraft controller = traffic.AddComponent<TrajectoryControllerAircraft>();
		controller.NextTarget = first.transform;
		controller.TargetSpeed = 100;
		controller.TargetDistance = 0;
		GameObject body = new GameObject("Body");
		body.transform.parent = traffic.transform;
		body.transform.localPosition = Vector3.zero;
		body.AddComponent<BoxCollider>();
		// Unity sends trigger events only when one of the colliders has a Rigidbody; the Body
		// child's collider belongs to this body.
		traffic.AddComponent<Rigidbody>();
		traffic.SetActive(true);

		// It heads for the first waypoint; flying into it, it is handed the last one and slows down.
		Assert.True(Play.Until(() => controller.NextTarget == last, 20f));
		// The speed set by the waypoint replaces the controller's starting 100.
		Assert.Equal(60, controller.TargetSpeed);
		PlayerLoop.Run(10f);
		// After ten more seconds the traffic must be heading within 20° of the last point.
		Assert.True(Vector3.Angle(traffic.transform.forward, last.position - traffic.transform.position) < 20);
	}
}
