/*
 * Exercises the tools that turn figures into data and geometry. They record a figure script into
 * an asset, build strip and trail meshes from states, copy maneuvers and parse a trajectory text.
 * Resources.Root and CultureInfo.CurrentCulture are changed only inside try blocks and restored in
 * finally, since later tests share both. Temporary folders take a fresh GUID in their name, so
 * runs do not collide.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FigureToolsTests
{
	[Fact]
	public void RecordingAFigureSavesEachManeuversStatesFromItsScript()
	{
		Play.Fresh();
		// The recorded asset goes under this fresh folder, and Resources.Root is pointed at that
		// folder only while loading it back.
		string folder = Path.Combine(Path.GetTempPath(), "figures-" + Guid.NewGuid().ToString("N"));
		Program.Record("Figures/Roll", folder);

		// Read back from the saved asset.
		string resources = Resources.Root;
		AerobaticFigure figure;
		try
		{
			Resources.Root = folder;
			figure = Resources.Load<AerobaticFigure>("Figures/Roll");
		}
		finally
		{
			Resources.Root = resources;
		}
		PilotState[] roll = figure.Maneuvers[0].recorded, halfRolls = figure.Maneuvers[1].recorded;
		Assert.True(roll.Length > 40 && halfRolls.Length > 40);
		// About ten samples a second, starting where the maneuver starts.
		Assert.InRange(roll[20].time - roll[10].time, 0.9f, 1.3f);
		Assert.Equal(new Vector3(0, 300, 0), roll[0].position);
		Assert.Equal(new Vector3(40, 300, -40), halfRolls[0].position);
		// The roll turns the aircraft upside down on its way round and ends with the wings level.
		Assert.Contains(roll, s => Mathf.Abs(Mathf.DeltaAngle(0, s.rotation.eulerAngles.z)) > 150f);
		Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(0, roll[roll.Length - 1].rotation.eulerAngles.z)), 0f, 15f);
		Assert.Equal("PANSolo", figure.Maneuvers[1].FlyObject.name);
		Assert.Equal("HalfRoll", figure.Maneuvers[1].Script.name);
	}

	[Fact]
	public void AStripIsBuiltAsAMeshAlongARecording()
	{
		Play.Fresh();
		Maneuver maneuver = new Maneuver();
		GameObject pilotObject = new GameObject("pilot");
		ScriptPilot pilot = pilotObject.AddComponent<ScriptPilot>();
		PilotState[] states = new PilotState[40];
		// Forty states 20 units and 0.1 seconds apart make a straight path from z 0 to z 780.
		for (int i = 0; i < states.Length; i++)
		{
			pilotObject.transform.position = new Vector3(0, 100, i * 20f);
			states[i] = new PilotState(pilot, i * 0.1f);
		}
		maneuver.recorded = states;

		GameObject strip = new GameObject("Strip");
		// The object stays inactive until manovra and cutStripAfterSteps are set, and the mesh is
		// read with no frame in between, so the strip is built on activation.
		strip.SetActive(false);
		strip.AddComponent<MeshFilter>();
		strip.AddComponent<MeshRenderer>();
		ManeuverStripRender render = strip.AddComponent<ManeuverStripRender>();
		render.manovra = maneuver;
		render.cutStripAfterSteps = 100;
		strip.SetActive(true);

		Mesh mesh = strip.GetComponent<MeshFilter>().mesh;

		// At least four vertices for every ten states, and the indices make whole triangles.
		Assert.True(mesh.vertices.Length >= 4 * 10);
		Assert.True(mesh.triangles.Length > 0 && mesh.triangles.Length % 3 == 0);
		// The strip runs along the recording's path.
		foreach (Vector3 v in mesh.vertices)
			Assert.InRange(v.z, -30f, 800f);

		// A copy keeps the briefing and rudder settings along with the recording.
		maneuver.BriefingOffset = new Vector3(0, 0, 30);
		maneuver.MinimumShowedRudderTime = 0.5f;
		maneuver.BriefingTrailerGroup = 2;
		Maneuver copy = maneuver.GetCopy();
		Assert.Equal(new Vector3(0, 0, 30), copy.BriefingOffset);
		Assert.Equal(0.5f, copy.MinimumShowedRudderTime);
		Assert.Equal(2, copy.BriefingTrailerGroup);

		// A live trail behind a moving object keeps the mesh it builds.
		GameObject target = new GameObject("Target");
		GameObject trail = new GameObject("Trail");
		trail.SetActive(false);
		trail.AddComponent<MeshFilter>();
		trail.AddComponent<MeshRenderer>();
		trail.AddComponent<LiveTrajectorRender>().TargetObject = target.transform;
		trail.SetActive(true);
		for (int i = 0; i < 10; i++)
		{
			target.transform.position = new Vector3(0, 100, i * 60f);
			PlayerLoop.Frame();
		}
		Assert.True(trail.GetComponent<MeshFilter>().sharedMesh);
		Assert.Equal(36, trail.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
	}

	[Fact]
	public void ATrajectoryIsReadOnceFromItsTextWhateverTheCulture()
	{
		Play.Fresh();
		string folder = Path.Combine(Path.GetTempPath(), "tutorials-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(folder, "Tutorials"));
		// Each line has ten semicolon-separated fields with point decimals. The first three become
		// the position, offset by the Load argument, and the seventh becomes the throttle. Under
		// it-IT the comma is the decimal mark, so this checks that parsing does not follow the
		// culture.
		File.WriteAllText(Path.Combine(folder, "Tutorials", "Path.txt"), "0;100;0;0;90;0;0.5;1;2;3\n0;100;50.5;0;90;0;0.75;1;2;3\n");
		string resources = Resources.Root;
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		try
		{
			Resources.Root = folder;
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("it-IT");
			Trajectory trajectory = new GameObject("Trajectory").AddComponent<Trajectory>();
			trajectory.Load("Path", new Vector3(10, 0, 0));
			// Loading twice still yields two points, so a repeat load does not append.
			trajectory.Load("Path", new Vector3(10, 0, 0));
			Assert.Equal(new[] { new Vector3(10, 100, 0), new Vector3(10, 100, 50.5f) }, trajectory.Positions);
			Assert.Equal(new[] { 0.5f, 0.75f }, trajectory.Throttles);
			Assert.Equal(2, trajectory.ControlPositions.Count);
		}
		finally
		{
			Resources.Root = resources;
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}
}
