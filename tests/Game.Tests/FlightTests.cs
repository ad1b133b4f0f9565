/*
 * Checks flight physics and aircraft systems on loaded levels: take-off, stall, gear and landing
 * rules, fuel, flaps, JATO and carrier arrestment. Each test loads a level by name, then steers
 * through the throttle and Input.acceleration or places the aircraft with SetPositionAndSpeed. It
 * then polls with Play.Until under a time limit or runs fixed seconds. Drag is shared with
 * CockpitTests to work the flaps selector. CarrierTests builds each of its cases from one deck
 * approach in LandOnDeck.
 */
using UnityEngine;
using Xunit;

public class FlightTests
{
	[Fact]
	public void FullThrottleAndAPullTakeTheAircraftOffTheRunway()
	{
		Level level = Play.Level("FS4");
		Aircraft aircraft = level.ActiveAircraft;

		GameObject.Find("Gui").transform.Find("Controls/Throttle").GetComponent<UISlider>().value = 1;
		// Speed passes StallSpeed while the state is still ATERRA, so only the pull below lifts
		// the aircraft off.
		Assert.True(Play.Until(() => aircraft.Velocita > aircraft.StallSpeed, 40f));
		Assert.Equal(eAereoState.ATERRA, aircraft.Stato);
		Input.acceleration = new Vector3(0, 0.3f, -1);
		Assert.True(Play.Until(() => aircraft.Stato == eAereoState.INVOLO, 10f));
		PlayerLoop.Run(3f);
		Assert.True(StateManager.ActiveStateManager.Altitude > 20);
		Assert.True(StateManager.ActiveStateManager.FuelLeft < 1f);
		Assert.Equal(level.Score.ToString(), GameObject.Find("Gui").transform.Find("Score/Total").GetComponent<UILabel>().text);
		// The speed label is Velocita divided by 0.514444, metres per second in knots, within 5.
		Assert.Equal((int)(aircraft.Velocita / 0.514444f), int.Parse(GameObject.Find("Gui").transform.Find("Speed").GetComponent<UILabel>().text), 5f);
	}

	[Fact]
	public void BelowStallSpeedTheWarningShowsAndTheAircraftSinks()
	{
		Level level = Play.Level("REFUEL");
		Aircraft aircraft = level.ActiveAircraft;
		UISprite stall = GameObject.Find("Gui").transform.Find("Stall").GetComponent<UISprite>();

		PlayerLoop.Run(0.5f);
		Assert.False(stall.enabled);
		InputManager.ActiveInputManager.setPotenza(0);
		// At 3000 up, ten below StallSpeed with no throttle, the aircraft can sink for the whole
		// second without reaching the ground.
		aircraft.SetPositionAndSpeed(new Vector3(0, 3000, 0), Quaternion.identity, aircraft.StallSpeed - 10);
		PlayerLoop.Run(1f);
		Assert.True(aircraft.Stallo);
		Assert.True(stall.enabled);
		Assert.True(aircraft.Velocity.y < 0);
	}

	[Fact]
	public void GearStaysDownOnTheGroundAndALandingWithoutItCrashes()
	{
		Level level = Play.Level("FS4");
		Aircraft aircraft = level.ActiveAircraft;

		aircraft.LandingGearState = eGearState.UP;
		// Gear raised on the ground is set back by UpdateLandingState, and the input manager
		// reports it as DOWN.
		aircraft.UpdateLandingState();
		Assert.Equal(eGearState.DOWN, InputManager.ActiveInputManager.StatoLandingGear);
		Assert.Equal(eAerealState.ON_GROUND, InputManager.ActiveInputManager.StatoAereo);

		aircraft.SetPositionAndSpeed(new Vector3(0, 20, 0), Quaternion.identity, 80);
		aircraft.LandingGearState = eGearState.UP;
		aircraft.UpdateLandingState();
		Assert.Equal(eGearState.UP, aircraft.LandingGearState);
		Assert.Equal(eAerealState.FLYING, InputManager.ActiveInputManager.StatoAereo);
		// One unit up with the gear raised and a nose-down input, reaching the ground gives
		// COLLISIONETERRA and ends the game.
		aircraft.SetPositionAndSpeed(new Vector3(0, 1, 0), Quaternion.Euler(5, 0, 0), 60);
		Input.acceleration = new Vector3(0, -0.1f, -1);
		Assert.True(Play.Until(() => aircraft.Stato == eAereoState.COLLISIONETERRA, 3f));
		Assert.Equal(eGameState.GAMEOVER, Master.GameState);
	}

	[Fact]
	public void AGentleLandingWithGearDownRollsOutOnTheGround()
	{
		Level level = Play.Level("FS4");
		Aircraft aircraft = level.ActiveAircraft;

		// Three up at speed 60 with a slight nose-down input is a gentle touchdown with the gear
		// still down from the runway start.
		aircraft.SetPositionAndSpeed(new Vector3(0, 3, 0), Quaternion.Euler(2, 0, 0), 60);
		Input.acceleration = new Vector3(0, -0.05f, -1);
		ParticleEmitter tireSmoke = aircraft.transform.Find("WheelMain/TireSmoke").GetComponent<ParticleEmitter>();
		Assert.False(tireSmoke.emit);
		Assert.True(Play.Until(() => aircraft.Stato != eAereoState.INVOLO, 3f));
		Assert.Equal(eAereoState.ATERRA, aircraft.Stato);
		Assert.Equal(eGameState.PLAYING, Master.GameState);
		// The touchdown gives one puff of tyre smoke for half a second.
		PlayerLoop.Frame();
		Assert.True(tireSmoke.emit);
		PlayerLoop.Run(1f);
		Assert.False(tireSmoke.emit);
	}

	[Fact]
	public void WithoutFuelTheEngineGivesNoPower()
	{
		Level level = Play.Level("FS4");
		Aircraft aircraft = level.ActiveAircraft;

		InputManager.ActiveInputManager.setPotenza(1);
		PlayerLoop.Run(0.5f);
		Assert.True(aircraft.Potenza > 0.9f);
		// With the tank empty, both Potenza and the engine's powerFactor fall to zero within half
		// a second, even at full throttle.
		aircraft.FuelLeft = 0;
		PlayerLoop.Run(0.5f);
		Assert.Equal(0f, aircraft.Potenza);
		Assert.Equal(0f, aircraft.goEngineManager.getPowerFactor().powerFactor);
	}

	[Fact]
	public void TheFlapsSelectorSetsTheStallSpeedOfEachType()
	{
		Level level = Play.Level("RV4");
		Aircraft_C130 herc = (Aircraft_C130)level.ActiveAircraft;
		// clean is MaxPower over MaxSpeed squared, the coefficient with the flaps up. Take-off
		// flaps multiply it by 1.5 and landing flaps by 1.6.
		float clean = herc.MaxPower / (herc.MaxSpeed * herc.MaxSpeed);
		GameObject flaps = GameObject.Find("Flaps");

		// A sideways drag is take-off flaps, a downward one landing flaps, an upward one clean.
		Drag(flaps, new Vector2(20, 0));
		// This Hercules stalls at 50 with take-off flaps and at 54 clean.
		Assert.Equal(50f, herc.StallSpeed);
		Assert.Equal(clean * 1.5f, herc.CoefficienteAerodinamica, 6);
		Drag(flaps, new Vector2(0, -20));
		Assert.Equal(clean * 1.6f, herc.CoefficienteAerodinamica, 6);
		Drag(flaps, new Vector2(0, 20));
		Assert.Equal(54f, herc.StallSpeed);
		Assert.Equal(clean, herc.CoefficienteAerodinamica, 6);
	}

	/// <summary>
	/// Sends press, drag and release in that order with no frame between, which is enough for the
	/// flaps selector to act.
	/// </summary>
	public static void Drag(GameObject control, Vector2 delta)
	{
		control.SendMessage("OnPress", true);
		control.SendMessage("OnDrag", delta);
		control.SendMessage("OnPress", false);
	}

	[Fact]
	public void JatoRocketsPushTheHerculesUntilTheyBurnOut()
	{
		Level level = Play.Level("RV4");
		Aircraft_C130 herc = (Aircraft_C130)level.ActiveAircraft;
		Assert.True(herc.goJato.activeSelf);

		// Firing the rockets also sets the throttle to full.
		GameObject.Find("Jato").SendMessage("OnClick");
		Assert.Equal(1f, InputManager.ActiveInputManager.Potenza);
		PlayerLoop.Run(1f);
		Assert.True(herc.jatos[0].isPlaying);
		Assert.True(herc.aircraftAudio.JATOSoundSource.isPlaying);
		// Sixteen seconds in all is past the burn, so JATOPower is zero and the effect has
		// stopped.
		PlayerLoop.Run(15f);
		Assert.Equal(0f, herc.JATOPower);
		Assert.False(herc.jatos[0].isPlaying);

		// Only an aircraft carrying JATO shows the button, only a carrier box the hook.
		Play.Level("FS4");
		Transform controls = GameObject.Find("Gui").transform.Find("Controls");
		Assert.False(controls.Find("Jato").gameObject.activeSelf);
		Assert.False(controls.Find("HookSwitch").gameObject.activeSelf);
	}
}

public class CarrierTests
{
	/// <summary>
	/// Places the aircraft 24 up and 160 back along the carrier's axis, with the gear down,
	/// throttle off and nose slightly down, and waits for touchdown to give INPONTE. The hook
	/// switch is clicked only when asked, so HookEnabled matches the argument.
	/// </summary>
	static Aircraft LandOnDeck(bool hook)
	{
		Level level = Play.Level("CVN");
		Aircraft aircraft = level.ActiveAircraft;
		Transform carrier = Object.FindObjectOfType<Carrier>().transform;
		if (hook)
			GameObject.Find("Gui").transform.Find("Controls/HookSwitch").gameObject.SendMessage("OnClick");
		Assert.Equal(hook, aircraft.HookEnabled);
		aircraft.LandingGearState = eGearState.DOWN;
		InputManager.ActiveInputManager.setPotenza(0);
		Input.acceleration = new Vector3(0, -0.02f, -1);
		aircraft.SetPositionAndSpeed(carrier.TransformPoint(new Vector3(0, 24f, -160)), carrier.rotation, 60);
		Assert.True(Play.Until(() => aircraft.Stato != eAereoState.INVOLO, 3f));
		Assert.Equal(eAereoState.INPONTE, aircraft.Stato);
		// Neutral input afterwards keeps the approach's pitch command from steering the roll-out.
		Input.acceleration = new Vector3(0, 0, -1);
		return aircraft;
	}

	[Fact]
	public void TheHookCatchesAWireOnTheDeckAndStopsTheAircraft()
	{
		Aircraft aircraft = LandOnDeck(true);

		Assert.True(Play.Until(() => aircraft.Agganciato, 3f));
		Assert.True(Play.Until(() => aircraft.Velocita == 0, 5f));
		Assert.Equal(eAereoState.INPONTE, aircraft.Stato);
		// Landed on the carrier: the mission goes on to its free flight.
		Assert.IsType<LevelStep_FreeFlight>(Level.ActiveLevel.CurrentStep);
		// Stopped, it rides the rolling deck.
		Transform carrier = Object.FindObjectOfType<Carrier>().transform;
		Vector3 onDeck = carrier.InverseTransformPoint(aircraft.transform.position);
		PlayerLoop.Run(20f);
		// Over 20 seconds the z in the carrier's frame keeps its whole-unit value, so the stopped
		// aircraft moves with the deck.
		Assert.Equal(onDeck.z, carrier.InverseTransformPoint(aircraft.transform.position).z, 0);
		// The caught wire is the one whose LineRenderer has four points, and its second point sits
		// at the aircraft's Wire.
		CarrierWire caught = System.Linq.Enumerable.First(Object.FindObjectsOfType<CarrierWire>(), w => w.GetComponent<LineRenderer>().positions.Length == 4);
		Assert.Equal(aircraft.Wire.position, caught.GetComponent<LineRenderer>().positions[1]);
	}

	[Fact]
	public void WithTheHookUpTheAircraftRollsOverTheWires()
	{
		Aircraft aircraft = LandOnDeck(false);

		PlayerLoop.Run(2f);
		Assert.False(aircraft.Agganciato);
		// Still faster than 40 after two seconds: no wire braked it.
		Assert.True(aircraft.Velocita > 40);
	}
}
