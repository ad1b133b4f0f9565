/*
 * Builds scripted pilots as children of one parent, each with an RSequencer reading its script
 * from a TextAsset. An RSequencerManager on the parent plays them and reports the end to an event
 * target, where SequenceEndCounter counts it. Further tests check how a single command line is
 * parsed and placed, and how the briefing carousel steps through figures and restarts a pony's
 * finished script.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SequenceEndCounter : MonoBehaviour
{
	public int ended;
	/// <summary>
	/// Private, so it is reached by the message name rather than by a direct call.
	/// </summary>
	void SequenceEnded() { ended++; }
}

public class SequencerTests
{
	static ScriptPilot Pilot(GameObject parent, string name, Vector3 position, string script)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		ScriptPilot pilot = go.AddComponent<ScriptPilot>();
		// The start pose that playing again returns the pilot to.
		pilot.startPosition = position;
		pilot.Velocita = 100;
		pilot.TargetSpeed = 100;
		RSequencer sequencer = go.AddComponent<RSequencer>();
		sequencer.Inputs = new TextAsset(script);
		return pilot;
	}

	[Fact]
	public void AScriptFliesItsAircraftLineByLineAndTheManagerReportsTheEnd()
	{
		Play.Fresh();
		GameObject show = new GameObject("Show");
		SequenceEndCounter counter = show.AddComponent<SequenceEndCounter>();
		ScriptPilot leader = Pilot(show, "Leader", new Vector3(0, 1000, 0),
			"// leader\ngear value:1\nwaitspeed value:140 lerp:5\n\npilot_roll force:0.5 angle:90 closing:10 position:0,1,0 lerp:10\nwait for:1\n");
		ScriptPilot wingman = Pilot(show, "Wingman", new Vector3(20, 1000, -20), "follow target:Leader position:20,0,-20 lerp:5 copygear:1 for:4\n");
		leader.TargetSpeed = 140;
		// Every sequencer gets the same target list, the one the wingman's target:Leader is looked
		// up in.
		foreach (RSequencer s in show.GetComponentsInChildren<RSequencer>()) s.Targets = new List<GameObject> { show, leader.gameObject, wingman.gameObject };
		// Added after the sequencers have scripts and targets, with the parent as the event target
		// so the counter hears the end.
		RSequencerManager manager = show.AddComponent<RSequencerManager>();
		manager.m_EventTarget = show;

		Assert.True(Play.Until(() => leader.LandingGearState == eGearState.DOWN, 1f));
		Assert.True(Play.Until(() => leader.Velocita >= 140, 30f));
		// Speed is reached but the roll and the one-second wait still lie ahead, so no end yet.
		Assert.Equal(0, counter.ended);
		Assert.True(Play.Until(() => counter.ended == 1, 30f));
		// The roll left the wings banked about 90°, and the wingman kept its slot off the leader.
		Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(0, leader.transform.eulerAngles.z)), 70f, 110f);
		Assert.Equal(eGearState.DOWN, wingman.LandingGearState);
		// The wingman's slot is 20 right and 20 back in the leader's frame, allowed a 60 miss.
		Assert.True(Vector3.Distance(leader.transform.TransformPoint(new Vector3(20, 0, -20)), wingman.transform.position) < 60f);

		// Playing again starts over from the starting pose.
		manager.Play();
		Assert.Equal(new Vector3(0, 1000, 0), leader.transform.localPosition);
		Assert.Equal(0f, leader.transform.eulerAngles.z, 3);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AnUnknownVerbIsRefused()
	{
		Play.Fresh();
		GameObject go = new GameObject("pilot");
		Assert.Throws<System.ArgumentException>(() => RSequencerCommand.Create(go, "barrel_roll value:1", null));
		// Both key:value and key=value are read, and a position takes three comma-separated
		// numbers.
		RSequencerCommand wait = RSequencerCommand.Create(go, "wait for:2.5 value=3 position:1,2,3", null);
		Assert.Equal(2.5f, wait.RSC_for);
		Assert.Equal(3f, wait.RSC_value);
		Assert.Equal(new Vector3(1, 2, 3), wait.RSC_position);

		// A placement's offset is turned by its own target, whatever the camera looks at.
		GameObject anchor = new GameObject("Anchor");
		anchor.transform.eulerAngles = new Vector3(0, 90, 0);
		GameObject cameraMan = new GameObject("CameraMan");
		// The anchor yaws 90 degrees, so its forward offset 0,0,10 turns to 10,0,0, while the
		// unknown look-at name leaves the position alone.
		RSequencerCommand.Create(cameraMan, "set target:Anchor offset:0,0,10 lookattarget:Nowhere", new List<GameObject> { anchor }).Play();
		Assert.True(Vector3.Distance(new Vector3(10, 0, 0), cameraMan.transform.position) < 0.01f);
	}
}

public class BriefingCarouselTests
{
	[Fact]
	public void NextAndPrevStepThroughTheBriefingsWhoseSequenceLoops()
	{
		Play.Fresh();
		Play.Start();
		Master.SelectedPlayBox = System.Linq.Enumerable.First(PlayBox.PlayBoxes, p => p.ID == "RV_HALFROLL");
		MenuMaster.instance.LoadView("Briefing3D");
		MenuView view = Program.OpenView();
		Transform main = view.transform.Find("Main");

		Assert.Equal("HALF ROLL", Play.Label(view, "Title"));
		Assert.True(main.Find("HalfRoll").gameObject.activeSelf);
		view.gameObject.SendMessage("Next");
		Assert.Equal("ROLL", Play.Label(view, "Title"));
		Assert.False(main.Find("HalfRoll").gameObject.activeSelf);
		// Before the first comes the last.
		view.gameObject.SendMessage("Prev");
		Assert.Equal("HALF ROLL", Play.Label(view, "Title"));

		// The pony flies the script, and when it ends the briefing starts it over.
		Transform pony = main.Find("HalfRoll/Pony");
		RSequencer sequencer = pony.GetComponent<RSequencer>();
		Assert.True(Play.Until(() => sequencer.Finished, 60f));
		// Its live ribbon keeps a normal for each vertex as it trims its tail.
		Mesh ribbon = main.Find("HalfRoll/Ribbon").GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(40, ribbon.vertices.Length);
		Assert.Equal(ribbon.vertices.Length, ribbon.normals.Length);
		PlayerLoop.Run(1.5f);
		Assert.False(sequencer.Finished);
		// About 1.5 seconds after ending, the pony is flying again, within 200 of 0,500,0.
		Assert.Equal(new Vector3(0, 500, 0), pony.localPosition, new Vector3Comparer(200f));

		// A briefing turned off as its sequence ends does not start it over.
		Assert.True(Play.Until(() => sequencer.Finished, 60f));
		main.Find("HalfRoll").GetComponent<ManovraBriefing>().enabled = false;
		PlayerLoop.Run(1.5f);
		// Still finished after 1.5 seconds, the same wait after which it had restarted before.
		Assert.True(sequencer.Finished);
	}

	class Vector3Comparer : System.Collections.Generic.IEqualityComparer<Vector3>
	{
		readonly float tolerance;
		public Vector3Comparer(float tolerance) { this.tolerance = tolerance; }
		public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) <= tolerance; }
		/// <summary>
		/// Every vector gets the same hash, so two vectors within tolerance never differ in hash
		/// and Equals alone decides.
		/// </summary>
		public int GetHashCode(Vector3 v) { return 0; }
	}
}
