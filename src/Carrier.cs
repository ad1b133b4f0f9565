/*
 * A replay-aware carrier: each recorded frame stores the carrier's position and rotation plus the
 * separate CarrierShip rotation in an ObjectFrame2, together with any launch events queued since
 * the last frame. During playback, InitReplay disables the TrajectoryControllerSimple and
 * RollioBeccheggio components and clears the launch particles. SetReplayFrame then applies each
 * frame and replays its launches.
 */
using System;
using UnityEngine;

public class Carrier : ReplayObject {

	public GameObject CarrierShip;
	
	public CarrierCatapult[] CarrierCatapults;
	
	public float TaxiAngle;
	
	public AudioSource LaunchAudio;
	public AudioSource LaunchAudio2;
	
	public float DeckHeight = 22.3f;
	
	public Vector3 TaxiPosition = Vector3.zero;
	
	public ParticleSystem[] LaunchParticleSystems0;
	public ParticleSystem[] LaunchParticleSystems1;
	public ParticleSystem[] LaunchParticleSystems2;
	
	public GameObject People;
	
	/// <summary>
	/// Each launch queues its event name for the next recorded frame, plays audio and starts its
	/// particle set; Launch2 uses the second audio source.
	/// </summary>
	public void Launch0() {
		this.AddPendingReplayEvents("launch0");
		
		this.LaunchAudio.Play();
		
		foreach( var part in LaunchParticleSystems0) {
			part.Play();
		}
	}
	
	public void Launch1() {
		this.AddPendingReplayEvents("launch1");
		
		this.LaunchAudio.Play();
		
		foreach( var part in LaunchParticleSystems1) {
			part.Play();
		}
	}
	
	public void Launch2() {
		this.AddPendingReplayEvents("launch2");
		
		this.LaunchAudio2.Play();
		
		foreach( var part in LaunchParticleSystems2) {
			part.Play();
		}
	}
		
	public override void SetReplayFrame (ObjectFrame Frame)
	{
		base.SetReplayFrame (Frame);
			
		// Events is matched by substring, so one frame can trigger several launches.
		if( Frame.Events.Contains("launch0") ) {
			this.Launch0();
		}
		
		if( Frame.Events.Contains("launch1")) {
			this.Launch1();
		}
		
		if( Frame.Events.Contains("launch2")) {
			this.Launch2();
		}
		
		// Frames must be ObjectFrame2, as written by RecordReplayFrame.
		ObjectFrame2 frame = Frame as ObjectFrame2;
		
		this.CarrierShip.transform.eulerAngles = frame.EulerAngles2;
	}
	
	public override void InitReplay (ObjectFrame Frame)
	{
		this.transform.GetComponent<TrajectoryControllerSimple>().enabled = false;
		this.CarrierShip.GetComponent<RollioBeccheggio>().enabled = false;
		
		// Clear ParticleSystems;
		
		foreach( var part in LaunchParticleSystems0) {
			part.Clear();
		}
		foreach( var part in LaunchParticleSystems1) {
			part.Clear();
		}
		
		foreach( var part in LaunchParticleSystems2) {
			part.Clear();
		}
		
		base.InitReplay (Frame);
		
		ObjectFrame2 frame = Frame as ObjectFrame2;
		
		this.CarrierShip.transform.eulerAngles = frame.EulerAngles2;
		
	}
	
	public override ObjectFrame RecordReplayFrame ()
	{
		ObjectFrame2 frame = new ObjectFrame2();
		
		frame.Position = base.transform.position;
		frame.EulerAngles = base.transform.eulerAngles;
		frame.EulerAngles2 = this.CarrierShip.transform.eulerAngles;
		
		// Pending events move into this frame and are then cleared, so each event is recorded
		// once.
		frame.Events = this.PendingReplayEvents;
		this.PendingReplayEvents = string.Empty;
		
		return frame;
	}
}
