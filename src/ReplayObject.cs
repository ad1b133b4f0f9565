using UnityEngine;

/// <summary>
/// An object whose pose, and the events it raises, are recorded frame by frame while a level is
/// played, so that the level can play them back.
/// </summary>
public class ReplayObject : MonoBehaviour
{
	public class ObjectFrame
	{
		public Vector3 Position;
		public Vector3 EulerAngles;
		public string Events = string.Empty;
	}

	public class ObjectFrame2 : ObjectFrame
	{
		public Vector3 EulerAngles2;
	}

	protected string PendingReplayEvents { get; set; }

	public ReplayObject()
	{
		PendingReplayEvents = string.Empty;
	}

	protected virtual void Start()
	{
		if (Level.ActiveLevel != null && !Level.ActiveLevel.ReplayObjectList.Contains(gameObject))
			Level.ActiveLevel.ReplayObjectList.Add(gameObject);
	}

	protected void AddPendingReplayEvents(string name)
	{
		PendingReplayEvents += name + ";";
	}

	// The frame a recording fills; objects that keep more than their pose make their own.
	protected virtual ObjectFrame CreateFrame()
	{
		return new ObjectFrame();
	}

	public virtual ObjectFrame RecordReplayFrame()
	{
		ObjectFrame frame = CreateFrame();
		frame.Position = transform.position;
		frame.EulerAngles = transform.eulerAngles;
		frame.Events = PendingReplayEvents;
		PendingReplayEvents = string.Empty;
		return frame;
	}

	public virtual void InitReplay(ObjectFrame Frame)
	{
		SetReplayFrame(Frame);
	}

	public virtual void SetReplayFrame(ObjectFrame Frame)
	{
		transform.position = Frame.Position;
		transform.eulerAngles = Frame.EulerAngles;
	}
}
