using UnityEngine;
using System.Linq;

/// <summary>
/// One step of a level: its radio message and briefing line, and the target it is measured
/// against. The plain step never completes; each subclass completes on what its name says.
/// </summary>
public class LevelStep
{
	public string TargetName;
	public GameObject TargetGO;
	public TextMessageEntity Message;
	public string MessageBriefing;
	// How near the target counts as reached, in metres.
	public float Distance = 3000;
	// Largest height difference from the target that counts, in metres; 0 for any.
	public float AltLimit;
	public string AudioClipName;
	public bool Accomplished;

	protected float startTime;

	/// <summary>The target: TargetGO, else the TargetTag or the object named TargetName.</summary>
	public GameObject FindTarget()
	{
		if (TargetGO == null && !string.IsNullOrEmpty(TargetName))
		{
			TargetTag tag = TargetTag.AllTargetTags.FirstOrDefault(t => t.Name == TargetName);
			TargetGO = tag != null ? tag.gameObject : GameObject.Find(TargetName);
		}
		return TargetGO;
	}

	public virtual void Init()
	{
		startTime = Time.time;
		FindTarget();
		if (Message != null && !string.IsNullOrEmpty(Message.text) && Level.ActiveLevel.GUIMessage != null)
			Level.ActiveLevel.GUIMessage.DisplayMessage(Message.text, Message.duration, Message.delay);
		if (!string.IsNullOrEmpty(AudioClipName) && Level.ActiveLevel.Gui != null)
		{
			AudioRadio radio = Level.ActiveLevel.Gui.GetComponentInChildren<AudioRadio>();
			if (radio != null)
				radio.Play(AudioClipName);
		}
		if (TargetGO != null && RW_NavigationManager.instance != null)
		{
			TargetTag tag = TargetGO.GetComponent<TargetTag>();
			if (tag != null)
				RW_NavigationManager.instance.SetTargetTag(tag);
		}
	}

	public virtual void Update()
	{
	}

	protected Aircraft Aircraft
	{
		get { return Level.ActiveLevel.ActiveAircraft; }
	}

	/// <summary>Distance on the ground plane from the aircraft to the target.</summary>
	protected float HorizontalDistance()
	{
		if (TargetGO == null)
			return float.MaxValue;
		Vector3 d = TargetGO.transform.position - Aircraft.transform.position;
		d.y = 0;
		return d.magnitude;
	}

	protected bool WithinAltLimit()
	{
		return AltLimit <= 0 || Mathf.Abs(TargetGO.transform.position.y - Aircraft.transform.position.y) <= AltLimit;
	}
}
