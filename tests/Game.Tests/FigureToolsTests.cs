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
		for (int i = 0; i < states.Length; i++)
		{
			pilotObject.transform.position = new Vector3(0, 100, i * 20f);
			states[i] = new PilotState(pilot, i * 0.1f);
		}
		maneuver.recorded = states;

		GameObject strip = new GameObject("Strip");
		strip.SetActive(false);
		strip.AddComponent<MeshFilter>();
		strip.AddComponent<MeshRenderer>();
		ManeuverStripRender render = strip.AddComponent<ManeuverStripRender>();
		render.manovra = maneuver;
		render.cutStripAfterSteps = 100;
		strip.SetActive(true);

		Mesh mesh = strip.GetComponent<MeshFilter>().mesh;

		Assert.True(mesh.vertices.Length >= 4 * 10);
		Assert.True(mesh.triangles.Length > 0 && mesh.triangles.Length % 3 == 0);
		// The strip runs along the recording's path.
		foreach (Vector3 v in mesh.vertices)
			Assert.InRange(v.z, -30f, 800f);
	}
}
