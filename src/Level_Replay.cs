using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A level whose flight is recorded so that it can be watched again: while recording, every fixed
/// step keeps a frame of each replay object; playing back sets them frame by frame. A replay
/// starts from one of five points of the recording (0 the start, 4 four fifths in), or for the
/// instant replay from the frame the mission started at.
/// </summary>
public class Level_Replay : Level
{
	public int replayIndex;

	readonly List<Dictionary<GameObject, ReplayObject.ObjectFrame>> frames = new List<Dictionary<GameObject, ReplayObject.ObjectFrame>>();
	bool recording;
	bool replaying;
	bool paused;

	public int ReplayFrameCount
	{
		get { return frames.Count; }
	}

	public override void SetRecording(bool recording)
	{
		this.recording = recording;
	}

	public override void StartMission()
	{
		InstantReplayStartFrom = frames.Count;
		base.StartMission();
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (replaying)
		{
			if (paused)
				return;
			if (replayIndex < frames.Count - 1)
				replayIndex++;
			Apply(false);
		}
		else if (recording && Master.GameState == eGameState.PLAYING && !Master.Replay)
		{
			Dictionary<GameObject, ReplayObject.ObjectFrame> frame = new Dictionary<GameObject, ReplayObject.ObjectFrame>();
			foreach (GameObject go in ReplayObjectList)
				if (go != null && go.GetComponent<ReplayObject>() != null)
					frame[go] = go.GetComponent<ReplayObject>().RecordReplayFrame();
			frames.Add(frame);
		}
	}

	void Apply(bool init)
	{
		if (frames.Count == 0)
			return;
		foreach (KeyValuePair<GameObject, ReplayObject.ObjectFrame> entry in frames[replayIndex])
		{
			if (entry.Key == null)
				continue;
			ReplayObject replay = entry.Key.GetComponent<ReplayObject>();
			if (init)
				replay.InitReplay(entry.Value);
			else
				replay.SetReplayFrame(entry.Value);
		}
	}

	public override void InitReplay(int index)
	{
		InitIstantReplay(ReplayFrameCount * Mathf.Clamp(index, 0, 4) / 5);
	}

	public override void InitIstantReplay(int index)
	{
		replayIndex = Mathf.Clamp(index, 0, Mathf.Max(0, frames.Count - 1));
		Apply(true);
	}

	public override void StartReplay()
	{
		replaying = true;
		paused = false;
		Time.timeScale = 1;
		// The replay is followed by the chase camera, not the win orbit.
		CameraGroup.GetComponent<RotateAR2>().enabled = false;
		CameraGroup.GetComponent<CameraSmooth>().enabled = true;
	}

	public override void StopReplay()
	{
		replaying = false;
		CameraGroup.GetComponent<CameraSmooth>().enabled = Master.GameState != eGameState.WIN;
		CameraGroup.GetComponent<RotateAR2>().enabled = Master.GameState == eGameState.WIN;
	}

	public override void PlayPauseReplay()
	{
		paused = !paused;
	}

	/// <summary>The next view: chase, cockpit, then the aircraft's camera mounts.</summary>
	public override void NextReplayCamera()
	{
		SetView((currentView + 1) % (2 + additionalCameras.Count));
	}
}
