using UnityEngine;

/// <summary>
/// The aircraft's sound sources.
/// </summary>
public class AircraftAudio : MonoBehaviour
{
	public AudioSource JATOSoundSource;
}
