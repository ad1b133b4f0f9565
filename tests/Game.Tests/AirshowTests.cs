using UnityEngine;
using Xunit;

public class AirshowTests
{
	static bool ViewIs(string name)
	{
		return Program.OpenView() != null && Program.OpenView().name == name;
	}

	[Fact]
	public void AComposedShowFliesEachFigureInTurnAndWinsWithTheSummedScore()
	{
		Play.Fresh();
		// Both figures have been flown in their missions.
		PlayerPrefs.SetInt("RollBA_PLAYED", 1);
		PlayerPrefs.SetInt("HalfRollBA_PLAYED", 1);
		Play.Start();
		Program.Play("EC10");
		Assert.True(ViewIs("AirshowComposer"));
		Program.OpenView().gameObject.SendMessage("ToggleAllNone");
		Program.OpenView().gameObject.SendMessage("StartMission");

		// The first figure ends in its replay; skipping it reloads the scene for the second, which
		// starts from the first one's points.
		Assert.True(Play.Until(() => Level.ActiveLevel is Level_PANAirshow && ViewIs("IstantReplay"), 60f));
		int first = InGamePoints.instance.points;
		Assert.True(first > 0);
		Program.OpenView().gameObject.SendMessage("Skip");
		Assert.True(Play.Until(() => ViewIs("InGame") && InGamePoints.instance.points == first, 10f));
		Assert.Equal(1, MenuViewComposeAirshow.figureIndex);

		Assert.True(Play.Until(() => ViewIs("IstantReplay"), 60f));
		int total = InGamePoints.instance.points;
		Assert.True(total > first);
		Program.OpenView().gameObject.SendMessage("Skip");
		PlayerLoop.Run(8f);
		Assert.True(ViewIs("Win"));
		Assert.Equal(string.Format(Master.AppCulture, "TOTAL {0:N0}", total), Play.Label(Program.OpenView(), "Total"));
	}
}
