using UnityEngine;

/// <summary>
/// The music player kept across scenes: plays its clips in order, one clip in a loop, or random
/// clips one after another.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MenuMusic : MonoBehaviour
{
	public static MenuMusic instance;

	public AudioClip[] clips;

	// Set in the levels, cleared in the menu.
	public bool GameMode { get; set; }

	AudioSource source;
	int nextClip;
	int lastClip;
	int randomFrom = -1;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		source = GetComponent<AudioSource>();
	}

	/// <summary>Plays clips from first to last in turn; the last one loops.</summary>
	public void PlayClips(int first, int last)
	{
		randomFrom = -1;
		nextClip = first + 1;
		lastClip = last;
		Play(clips[first], first == last);
	}

	public void PlayClip(int index)
	{
		PlayClip(clips[index]);
	}

	public void PlayClip(AudioClip clip)
	{
		randomFrom = -1;
		nextClip = lastClip + 1;
		Play(clip, true);
	}

	/// <summary>Plays random clips from the given index on, one after another.</summary>
	public void PlayRandomClips(int from)
	{
		randomFrom = from;
		Play(clips[Random.Range(from, clips.Length)], false);
	}

	void Play(AudioClip clip, bool loop)
	{
		source.clip = clip;
		source.loop = loop;
		source.Play();
	}

	void Update()
	{
		if (source.isPlaying)
			return;
		if (randomFrom >= 0)
			PlayRandomClips(randomFrom);
		else if (nextClip <= lastClip)
		{
			Play(clips[nextClip], nextClip == lastClip);
			nextClip++;
		}
	}
}
