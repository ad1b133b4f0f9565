using UnityEngine;

/// <summary>
/// Flies a scripted aircraft from its own inputs: pitch, roll and yaw turn it at their rates;
/// thrust is ThrottleInput × MaxPower (or whatever holds TargetSpeed when that is above zero),
/// drag grows with the square of the speed and the airbrakes, and gravity acts along the path.
/// </summary>
public class ScriptPilot : MonoBehaviour
{
	const float Gravity = 9.81f;

	public float PitchInput;
	public float RollInput;
	public float YawInput;
	public float ThrottleInput;
	public float TargetSpeed;
	public float AirBrakes;
	public float Velocita;

	public float StallSpeed = 46f;
	public float MaxSpeed = 210f;
	// Acceleration at full power, m/s².
	public float MaxPower = 5f;
	// Degrees per second at full input.
	public float PitchRate = 40f;
	public float RollRate = 180f;
	public float YawRate = 10f;

	public ParticleSystem m_Smoke;
	public ParticleSystem[] other_Smoke = new ParticleSystem[0];
	public eGearState LandingGearState = eGearState.UP;
	// 0 hook up, 1 hook down.
	public int hookState;
	public Transform[] hooksGraphics = new Transform[0];

	public Vector3 startPosition;
	public Vector3 startEulerAngles;

	bool smoke;

	public bool smoking
	{
		get { return smoke; }
		set
		{
			smoke = value;
			if (m_Smoke != null)
			{
				if (value) m_Smoke.Play(); else m_Smoke.Stop();
			}
			foreach (ParticleSystem other in other_Smoke)
				if (value) other.Play(); else other.Stop();
		}
	}

	void Start()
	{
		transform.localPosition = startPosition;
		transform.localEulerAngles = startEulerAngles;
	}

	public void GearUp()
	{
		LandingGearState = eGearState.UP;
	}

	public void GearDown()
	{
		LandingGearState = eGearState.DOWN;
	}

	public void HookUp()
	{
		SetHook(0);
	}

	public void HookDown()
	{
		SetHook(1);
	}

	void SetHook(int state)
	{
		hookState = state;
		foreach (Transform hook in hooksGraphics)
			hook.localEulerAngles = Vector3.right * hookState * 60;
	}

	void FixedUpdate()
	{
		float dt = Time.deltaTime;
		float coefficient = MaxPower / (MaxSpeed * MaxSpeed);
		float drag = coefficient * Velocita * Velocita * (1 + AirBrakes + (LandingGearState == eGearState.UP ? 0 : 0.2f));
		float slope = Gravity * transform.forward.y;
		if (TargetSpeed > 0)
			ThrottleInput = Mathf.Clamp01((drag + slope + (TargetSpeed - Velocita) / Mathf.Max(dt, 1e-4f)) / MaxPower);
		Velocita = Mathf.Max(0, Velocita + (ThrottleInput * MaxPower - drag - slope) * dt);
		transform.Rotate(-PitchInput * PitchRate * dt, YawInput * YawRate * dt, -RollInput * RollRate * dt, Space.Self);
		transform.position += transform.forward * Velocita * dt;
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null)
			body.velocity = transform.forward * Velocita;
	}
}
