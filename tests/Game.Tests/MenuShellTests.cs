using System.Linq;
using UnityEngine;
using Xunit;

public class MenuShellTests
{
	[Fact]
	public void MenuStartLoadsPlayBoxesMakesOneManagerOpensStartViewAndPlaysIntroOnce()
	{
		Play.Fresh();
		Play.Start();

		Assert.NotEmpty(PlayBox.PlayBoxes);
		Assert.Empty(PlayerLoop.Errors);
		Assert.NotNull(GameObject.Find("Manager"));
		Assert.Equal("Home", Program.OpenView().name);
		AudioSource music = MenuMusic.instance.GetComponent<AudioSource>();
		Assert.Equal("MenuIntro", music.clip.name);

		// The intro runs its length, then the menu clip loops.
		PlayerLoop.Run(13f);
		Assert.Equal("MenuLoop", music.clip.name);
		Assert.True(music.isPlaying);

		// Back in the menu later in the run: the recorded view reopens, the menu clip plays at once,
		// and the kept Manager is not made again.
		Master.ActiveMenu = "Info";
		UnityEngine.SceneManagement.SceneManager.LoadScene(Master.SceneMenu);
		PlayerLoop.Run(0.5f);
		Assert.Equal("Info", Program.OpenView().name);
		Assert.Equal("MenuLoop", MenuMusic.instance.GetComponent<AudioSource>().clip.name);
		Assert.Single(Object.FindObjectsOfType<Manager>());
		Assert.Single(Object.FindObjectsOfType<MenuMusic>());
	}

	[Fact]
	public void ViewsOpenByNameAndBackReturnsAlongTheHistory()
	{
		Play.Fresh();
		Play.Start();

		MenuMaster.instance.LoadView("Info");
		MenuMaster.instance.LoadView("Keys");
		Assert.Equal("Keys", Program.OpenView().name);
		Assert.False(MenuMaster.instance.GetView("Home").gameObject.activeSelf);

		// Keys' Home button goes to Settings; Back then walks Settings → Keys → Info → Home.
		Program.OpenView().gameObject.SendMessage("Home");
		Assert.Equal("Settings", Program.OpenView().name);
		MenuMaster.instance.Back();
		MenuMaster.instance.Back();
		Assert.Equal("Info", Program.OpenView().name);
		Program.OpenView().gameObject.SendMessage("Back");
		Assert.Equal("Home", Program.OpenView().name);

		// Nothing left to go back to; an unknown view leaves the open one.
		MenuMaster.instance.Back();
		MenuMaster.instance.LoadView("Nowhere");
		Assert.Equal("Home", Program.OpenView().name);

		Play.Open("Exit").gameObject.SendMessage("Exit");
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void QuestionShowsItsKeyAndRunsTheCallersAnswers()
	{
		Play.Fresh();
		Play.Start();
		string answer = null;
		MenuViewQuestion.questionKey = "AIRSHOW_LEAVE";
		MenuViewQuestion.YesDelegate = () => answer = "yes";
		MenuViewQuestion.NoDelegate = null;

		MenuView view = Play.Open("Question");
		Assert.Equal("Leave the airshow?", Play.Label(view, "Text"));
		view.gameObject.SendMessage("No");
		Assert.Null(answer);
		view.gameObject.SendMessage("Yes");
		Assert.Equal("yes", answer);
	}

	[Fact]
	public void LoadSceneViewLoadsItsSceneAfterAFifthOfASecond()
	{
		Play.Fresh();
		Play.Start();
		Master.ActiveMenu = "Keys";

		MenuMaster.PlaySceneLevel(Master.SceneMenu);
		Assert.Equal("LoadScene", Program.OpenView().name);
		PlayerLoop.Run(0.5f);
		Assert.Equal("Keys", Program.OpenView().name);
	}

	[Fact]
	public void TheBuildCodeLabelShowsDistributionAndBuild()
	{
		Play.Fresh();
		Play.Start();
		MenuView info = Play.Open("Info");
		PlayerLoop.Frame();
		Assert.Equal("distribution-build", Play.Label(info, "BuildCode"));
	}
}
