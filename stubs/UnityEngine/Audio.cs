// Stand-in for the Unity engine: audio data holders. Nothing is heard; a source remembers what plays.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		bool playing;
		float startedAt;

		/// <summary>True after Play until Stop, or until a clip that doesn't loop has run its length.</summary>
		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length / Mathf.Max(pitch, 0.01f)); } }
		public float time { get { return playing ? Time.time - startedAt : 0f; } }
		public void Play() { playing = true; startedAt = Time.time; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}
}
