using UnityEngine;
using System.Linq;

/// <summary>
/// Plays every sequencer under it together and, once all have finished, sends m_EventEndName to
/// m_EventTarget (StartMission for a level's intro, EndAnimation for the figure player,
/// SequenceEnded for a briefing).
/// </summary>
public class RSequencerManager : MonoBehaviour
{
	public bool m_AutoPlay = true;
	public GameObject m_EventTarget;
	public string m_EventEndName = "SequenceEnded";

	RSequencer[] sequencers = new RSequencer[0];
	bool playing;

	void Start()
	{
		if (m_AutoPlay && !playing)
			Play();
	}

	public void Play()
	{
		sequencers = GetComponentsInChildren<RSequencer>();
		foreach (RSequencer sequencer in sequencers)
			sequencer.Play();
		playing = true;
	}

	public void Stop()
	{
		foreach (RSequencer sequencer in sequencers)
			if (sequencer != null)
				sequencer.Stop();
		playing = false;
	}

	void LateUpdate()
	{
		if (!playing || sequencers.Any(s => s != null && !s.Finished))
			return;
		playing = false;
		GameObject target = m_EventTarget != null ? m_EventTarget : gameObject;
		target.SendMessage(m_EventEndName, SendMessageOptions.DontRequireReceiver);
	}
}
