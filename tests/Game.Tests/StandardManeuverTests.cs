using System.Linq;
using UnityEngine;
using Xunit;

public class StandardManeuverTests
{
	[Fact]
	public void TheTrailIsFlownScoredAndWonAndTheWinViewSavesTheResult()
	{
		Level level = Play.Level("RV_ROLL");
		Assert.IsType<Level_PanStandardManeuver>(level);
		// The intro ends; the wingman flies its recording and the magnet keeps the player on the trail.
		AircraftBot wingman = Object.FindObjectsOfType<AircraftBot>().Single();
		Vector3 from = wingman.transform.position;
		PlayerLoop.Run(5f);
		Assert.True(Vector3.Distance(from, wingman.transform.position) > 500);
		Assert.True(InGamePoints.instance.points > 0);
		// The guide ribbon is laid a step distance at a time, so it reaches far along the trail.
		Vector3[] ribbon = Object.FindObjectOfType<ManeuverTrajectoryRender>().GetComponent<MeshFilter>().sharedMesh.vertices;
		Assert.True(Vector3.Distance(ribbon[0], ribbon[ribbon.Length - 1]) > 500);

		// The trail's end wins and opens the instant replay; skipping it shows the result.
		Assert.True(Play.Until(() => Program.OpenView() != null && Program.OpenView().name == "IstantReplay", 40f));
		Assert.Equal(eGameState.WIN, Master.GameState);
		Program.OpenView().gameObject.SendMessage("Skip");
		PlayerLoop.Run(8f);
		Assert.Equal("Win", Program.OpenView().name);
	}

	[Fact]
	public void TheWinViewWritesStarsRecordAndExperienceAndNextBriefsTheNextMission()
	{
		Level level = Play.Level("RV_ROLL");
		PlayerLoop.Run(8f);
		level.Win();
		Assert.True(Play.Until(() => Program.OpenView() != null && Program.OpenView().name == "IstantReplay", 2f));
		Program.OpenView().gameObject.SendMessage("Skip");
		PlayerLoop.Run(8f);
		MenuView win = Program.OpenView();
		Assert.Equal("Win", win.name);
		Assert.True(PlayerPrefs.GetInt("CURRENT_EXP") > 0);
		int points = PlayerPrefs.GetInt("RV_ROLL_POINTS_RECORD");
		Assert.True(points > 0);
		Assert.Equal(string.Format(Master.AppCulture, "FINAL SCORE {0:N0}", points), Play.Label(win, "FinalScore"));
		Assert.True(PlayerPrefs.GetInt("RV_ROLL_STAR_MODE_0") > 0);
		// The official figure flown can now join an airshow.
		Assert.Equal(1, PlayerPrefs.GetInt("RollBA_PLAYED"));
		Assert.Equal("OFFICIAL\n1/18 (+1)", Play.Label(win, "Medals/LabelOfficial"));

		// The next mission is unlocked by this one's stars, and Next briefs it.
		Assert.True(win.transform.Find("Next").GetComponent<UIButton>().isEnabled);
		win.gameObject.SendMessage("Next");
		Assert.Equal("RIVOLTO - 08. Half roll", Play.Label(Program.OpenView(), "Title"));
	}

	[Fact]
	public void AControlCuePressedOnTimeEarnsTheMostAndLateOrWrongPressesLess()
	{
		Play.Level("RV_ROLL");
		InGamePoints points = InGamePoints.instance;
		PlayerLoop.Run(1f);
		int before = points.extra;

		// A cue is due four seconds after it shows; pressing the other way scores nothing.
		points.NotifyAction(InGamePoints.ActionType.GearDown);
		PlayerLoop.Run(2f);
		points.GearPressed(false);
		Assert.Equal(before, points.extra);
		// Half a second early earns 4000 less 3000 a second off.
		PlayerLoop.Run(1.5f);
		points.GearPressed(true);
		Assert.InRange(points.extra - before, 2400, 2600);
		// A cue is gained once: pressing again earns nothing more.
		before = points.extra;
		points.GearPressed(true);
		Assert.Equal(before, points.extra);

		// A rudder cue pressed a second late earns 1000.
		before = points.extra;
		points.NotifyAction(InGamePoints.ActionType.RudderLeft);
		PlayerLoop.Run(5f);
		points.RudderPressed(-1);
		Assert.InRange(points.extra - before, 900, 1100);
	}
}
