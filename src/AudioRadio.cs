using UnityEngine;

/// <summary>
/// The radio: plays the named clip from Resources "Radio/".
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioRadio : MonoBehaviour
{
	public void Play(string clipName)
	{
		AudioClip clip = Resources.Load<AudioClip>("Radio/" + clipName);
		if (clip == null)
			return;
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clip;
		source.Play();
	}

	public void Stop()
	{
		GetComponent<AudioSource>().Stop();
	}
}
