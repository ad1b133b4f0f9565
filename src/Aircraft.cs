using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's aircraft and its flight model. Thrust is Potenza × MaxPower (plus JATO), drag is
/// CoefficienteAerodinamica × V², so at full power the speed settles at MaxSpeed; gravity acts
/// along the flight path. Below StallSpeed the wings stop lifting: the nose drops and the aircraft
/// sinks. Speeds are in m/s, heights in metres above the ground at y = 0.
/// </summary>
public class Aircraft : ReplayObject
{
	const float Gravity = 9.81f;

	public GameObject goModel;
	public AircraftAudio aircraftAudio;
	public EnginesManager goEngineManager;

	// Acceleration at full power, m/s².
	public float MaxPower = 12f;
	public float MaxSpeed = 200f;
	public float StallSpeed = 50f;
	public float CoefficienteAerodinamica;
	public float JATOPower;
	public float MaxJATOPower;
	// Degrees per second the attitude follows the stick at.
	public float PitchRate = 30f;
	public float RollRate = 90f;
	public float YawRate = 10f;

	public float InitialFuel = 6600f;
	// Fuel burnt each second at full power.
	public float FuelConsumption = 5f;
	public float FuelLeft;

	public float Velocita;
	public float Potenza;
	public float Flaps;
	public bool Stallo;
	public eAereoState Stato = eAereoState.ATERRA;
	public eGearState LandingGearState = eGearState.DOWN;
	public Vector3 wind;

	public float PitchInput;
	public float RollInput;
	public float YawInput;
	public float ThrottleInput;
	public float AirBrakes;
	// Guidance: the stick inputs a guide asks for, blended in by AutoForce (0 to 1).
	public float PitchInputRef;
	public float RollInputRef;
	public float YawInputRef;
	public float AutoForce;
	// Held to the recorded trail by the magnetic trailer.
	public bool MagneticGuided;

	public bool HookEnabled;
	public bool Agganciato;
	public Transform Wire;
	public GameObject ActiveCarrier;
	public Rigidbody m_Rigidbody;

	public ParticleSystem SmokeSystem;
	public ParticleSystem[] OtherSmokeSystem = new ParticleSystem[0];
	public Vector3 RibonOffset;
	public List<GameObject> goRefuels = new List<GameObject>();
	public float CameraDistance = 12f;
	public float CameraHeight = 3f;
	// The chase camera leads by the speed over the factor, kept between min and max.
	public float CameraVelocitySmoothFactor = 10f;
	public float CameraVelocitySmoothMin = 1f;
	public float CameraVelocitySmoothMax = 20f;
	// Takes off and lands vertically.
	public bool Vertical;

	float sinkSpeed;
	bool ended;
	bool smoke;

	public class AircraftFrame : ObjectFrame
	{
		public float Potenza;
		public float JATOPower;
		public eGearState Gear;
		public bool Smoke;
	}

	protected override ObjectFrame CreateFrame()
	{
		AircraftFrame frame = new AircraftFrame();
		frame.Potenza = Potenza;
		frame.JATOPower = JATOPower;
		frame.Gear = LandingGearState;
		frame.Smoke = Smoke;
		return frame;
	}

	public override void SetReplayFrame(ObjectFrame Frame)
	{
		base.SetReplayFrame(Frame);
		AircraftFrame frame = Frame as AircraftFrame;
		if (frame == null)
			return;
		Potenza = frame.Potenza;
		JATOPower = frame.JATOPower;
		LandingGearState = frame.Gear;
		if (Smoke != frame.Smoke)
			Smoke = frame.Smoke;
	}

	public float Altitude
	{
		get { return transform.position.y; }
	}

	public Vector3 Velocity
	{
		get { return transform.forward * Velocita + wind + Vector3.down * sinkSpeed; }
	}

	public bool Smoke
	{
		get { return smoke; }
		set
		{
			smoke = value;
			if (SmokeSystem != null)
			{
				if (value) SmokeSystem.Play(); else SmokeSystem.Stop();
			}
			foreach (ParticleSystem other in OtherSmokeSystem)
				if (value) other.Play(); else other.Stop();
		}
	}

	bool OnGround
	{
		get { return Stato == eAereoState.ATERRA || Stato == eAereoState.INPONTE; }
	}

	protected virtual void Awake()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
		FuelLeft = InitialFuel;
		SetFlaps(0);
	}

	/// <summary>Flap degrees; each type sets its stall speed and drag for the band.</summary>
	public virtual void SetFlaps(float Value)
	{
		Flaps = Value;
	}

	public void SetPositionAndSpeed(Vector3 position, Quaternion rotation, float speed)
	{
		transform.position = position;
		transform.rotation = rotation;
		Velocita = speed;
		sinkSpeed = 0;
		bool deck;
		float ground = GroundHeight(out deck);
		Stato = position.y > ground + 0.5f ? eAereoState.INVOLO : (deck ? eAereoState.INPONTE : eAereoState.ATERRA);
	}

	/// <summary>Applies LandingGearState; the gear stays down while the wheels carry the aircraft.</summary>
	public void UpdateLandingState()
	{
		if (OnGround && (LandingGearState == eGearState.UP || LandingGearState == eGearState.TOUP))
			LandingGearState = eGearState.DOWN;
		if (LandingGearState == eGearState.TOUP)
			LandingGearState = eGearState.UP;
		if (LandingGearState == eGearState.TODOWN)
			LandingGearState = eGearState.DOWN;
	}

	public void SetActiveCarrier(GameObject carrier)
	{
		ActiveCarrier = carrier;
	}

	/// <summary>The hook caught a wire: the aircraft is stopped on the deck.</summary>
	public void AgganciatoCavo(int wireNumber)
	{
		Agganciato = true;
		Debug.Log("Hooked wire " + wireNumber);
	}

	/// <summary>The flight is over: the aircraft no longer moves.</summary>
	public void End()
	{
		ended = true;
		Velocita = 0;
	}

	protected virtual void FixedUpdate()
	{
		if (ended || Master.Replay || Master.GameState != eGameState.PLAYING)
			return;
		float dt = Time.deltaTime;
		InputManager input = InputManager.ActiveInputManager;
		if (input != null)
		{
			PitchInput = Mathf.Lerp(input.Pitch, PitchInputRef, AutoForce);
			RollInput = Mathf.Lerp(input.Roll, RollInputRef, AutoForce);
			YawInput = Mathf.Lerp(input.Rudder, YawInputRef, AutoForce);
			ThrottleInput = input.Potenza;
			AirBrakes = input.Airbrake;
		}

		// The engines deliver what they can of the throttle's request.
		float power = ThrottleInput;
		if (goEngineManager != null)
		{
			goEngineManager.setAveragePowerRequested(ThrottleInput);
			power = goEngineManager.getPowerFactor().powerFactor;
		}
		Potenza = FuelLeft > 0 ? power : 0;
		FuelLeft = Mathf.Max(0, FuelLeft - Potenza * FuelConsumption * dt);

		float drag = CoefficienteAerodinamica * Velocita * Velocita * (1 + AirBrakes + (LandingGearState == eGearState.UP ? 0 : 0.2f));
		float acceleration = Potenza * MaxPower + JATOPower - drag - Gravity * transform.forward.y;
		if (OnGround)
			acceleration -= 0.5f + AirBrakes * 5f;
		if (Agganciato)
			acceleration = -25f;
		Velocita = Mathf.Max(0, Velocita + acceleration * dt);

		if (OnGround)
			Roll(dt);
		else
			Fly(dt);
		if (m_Rigidbody != null)
			m_Rigidbody.velocity = Velocity;
	}

	// The ground under the aircraft: a carrier's deck where one is below it, else y = 0.
	float GroundHeight(out bool deck)
	{
		deck = false;
		RaycastHit hit;
		if (ActiveCarrier != null && Physics.Raycast(new Ray(transform.position + Vector3.up * 2f, Vector3.down), out hit, 500f) &&
			hit.collider.transform.IsChildOf(ActiveCarrier.transform))
		{
			deck = true;
			return hit.point.y;
		}
		return 0;
	}

	void Roll(float dt)
	{
		Stallo = false;
		float steer = YawInput * 20f * Mathf.Min(1, Velocita / 10f);
		float pitch = Velocita > StallSpeed ? Mathf.Max(0, PitchInput) * 10f : 0;
		transform.rotation = Quaternion.Euler(-pitch, transform.eulerAngles.y + steer * dt, 0);
		Vector3 move = transform.forward * Velocita;
		move.y = Velocita > StallSpeed ? move.y : 0;
		Rigidbody carrierBody = Stato == eAereoState.INPONTE && ActiveCarrier != null ? ActiveCarrier.GetComponent<Rigidbody>() : null;
		if (carrierBody != null)
			move += carrierBody.velocity;
		bool deck;
		Vector3 position = transform.position + move * dt;
		float ground = GroundHeight(out deck);
		// Below flying speed the wheels stay on the ground or on the rolling deck.
		position.y = Velocita > StallSpeed ? Mathf.Max(ground, position.y) : ground;
		transform.position = position;
		if (position.y > ground + 0.5f)
			Stato = eAereoState.INVOLO;
	}

	// The stick sets the attitude: pitch up to 30° and bank up to 60° at full travel, reached at
	// PitchRate and RollRate; a banked aircraft turns at g·tan(bank)/V.
	void Fly(float dt)
	{
		Stallo = Velocita < StallSpeed;
		float authority = Mathf.Clamp01(Velocita / StallSpeed);
		Vector3 euler = transform.eulerAngles;
		float pitch = Mathf.MoveTowards(-Mathf.DeltaAngle(0, euler.x), PitchInput * 30f, PitchRate * authority * dt);
		float bank = Mathf.MoveTowards(Mathf.DeltaAngle(0, euler.z), -RollInput * 60f, RollRate * dt);
		float heading = euler.y + YawInput * YawRate * authority * dt;
		if (Velocita > 1f)
			heading -= Gravity * Mathf.Tan(Mathf.Clamp(bank, -80f, 80f) * Mathf.Deg2Rad) / Velocita * Mathf.Rad2Deg * authority * dt;
		if (Stallo)
		{
			// The nose drops and the aircraft sinks as lift fades.
			pitch -= 20f * (1 - authority) * dt;
			sinkSpeed = Mathf.Min(sinkSpeed + Gravity * (1 - authority * authority) * dt, 60f);
		}
		else
			sinkSpeed = Mathf.Max(0, sinkSpeed - Gravity * dt);
		transform.rotation = Quaternion.Euler(-pitch, heading, bank);

		Vector3 position = transform.position + Velocity * dt;
		bool deck;
		float ground = GroundHeight(out deck);
		if (position.y <= ground)
		{
			position.y = ground;
			float verticalSpeed = Velocity.y;
			bool level = Mathf.Abs(Mathf.DeltaAngle(0, transform.eulerAngles.z)) < 15 && Mathf.DeltaAngle(0, transform.eulerAngles.x) < 15;
			transform.position = position;
			if (LandingGearState == eGearState.DOWN && verticalSpeed > -6f && level)
			{
				Stato = deck ? eAereoState.INPONTE : eAereoState.ATERRA;
				sinkSpeed = 0;
				transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
			}
			else
			{
				Stato = eAereoState.COLLISIONETERRA;
				Velocita = 0;
				Level.ActiveLevel.GameOver(Localization.Get("msg_crash"));
			}
			return;
		}
		transform.position = position;
	}
}
