using UnityEngine;

/// <summary>
/// The ship's roll and pitch on the swell: its local rotation swings by the amplitudes (degrees)
/// over the periods (seconds).
/// </summary>
public class RollioBeccheggio : MonoBehaviour
{
	public float RollAmplitude = 1.5f;
	public float RollPeriod = 12f;
	public float PitchAmplitude = 0.8f;
	public float PitchPeriod = 9f;

	void Update()
	{
		float roll = RollAmplitude * Mathf.Sin(2 * Mathf.PI * Time.time / RollPeriod);
		float pitch = PitchAmplitude * Mathf.Sin(2 * Mathf.PI * Time.time / PitchPeriod);
		transform.localRotation = Quaternion.Euler(pitch, 0, roll);
	}
}
