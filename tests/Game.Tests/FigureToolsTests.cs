using UnityEngine;
using Xunit;

public class FigureToolsTests
{
	static GameObject FlyObject()
	{
		GameObject prefab = new GameObject("Pony");
		prefab.AddComponent<Rigidbody>().isKinematic = true;
		ScriptPilot pilot = prefab.AddComponent<ScriptPilot>();
		pilot.Velocita = 140;
		pilot.TargetSpeed = 140;
		return prefab;
	}

	static AerobaticFigure Figure()
	{
		AerobaticFigure figure = ScriptableObject.CreateInstance<AerobaticFigure>();
		figure.title = "ROLL";
		figure.Maneuvers = new[]
		{
			new Maneuver { FlyObject = FlyObject(), Script = new TextAsset("gear value:0\npilot_roll force:0.5 angle:180 closing:20 position:0,1,0 lerp:10\nwait for:1\n"), StartPosition = new Vector3(0, 300, 0) },
			new Maneuver { FlyObject = FlyObject(), Script = new TextAsset("wait for:3\n"), StartPosition = new Vector3(30, 300, -30) }
		};
		return figure;
	}

	[Fact]
	public void RecordingAFigureFillsEachManeuversStatesFromItsScript()
	{
		Play.Fresh();
		AerobaticFigure figure = Figure();
		GameObject tool = new GameObject("FigurePlayer");
		tool.SetActive(false);
		AerobaticFigurePlayer player = tool.AddComponent<AerobaticFigurePlayer>();
		player.figure = figure;
		player.showCenter = new GameObject("Center");
		player.showMultiCameras = false;
		player.BriefingPlayer = new GameObject("Briefing").AddComponent<AerobaticFigureBriefingPlayer>();
		tool.SetActive(true);
		PlayerLoop.Frame();

		player.Record();
		Assert.True(Play.Until(() => !player.recording, 30f));

		PilotState[] roll = figure.Maneuvers[0].recorded, straight = figure.Maneuvers[1].recorded;
		Assert.True(roll.Length > 10);
		Assert.True(straight.Length > 20);
		// About ten samples a second, starting where the maneuver starts.
		Assert.InRange(straight[20].time - straight[10].time, 0.9f, 1.2f);
		Assert.Equal(new Vector3(0, 300, 0), roll[0].position);
		Assert.Equal(eGearState.UP, roll[roll.Length - 1].gear);
		Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(0, roll[roll.Length - 1].rotation.eulerAngles.z)), 150f, 210f);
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
