using UnityEngine;

/// <summary>
/// A squadron aircraft model fitted on the flown airframe: its own smoke systems and ribbon offset.
/// </summary>
public class AircraftOthers : MonoBehaviour
{
	public ParticleSystem SmokeSystem;
	public ParticleSystem[] OtherSmokeSystem = new ParticleSystem[0];
	public Vector3 RibbonOffset;
}
