/*
 * Checks Home against progress saved in PlayerPrefs. Each test clears state with Play.Fresh,
 * stores level, experience or medal counts, reaches Home through OpenHome and reads its labels and
 * progress sprite. The Italian case restores English in a finally block, because tests run one
 * after another and share that static language.
 */
using UnityEngine;
using Xunit;

public class HomeTests
{
	/// <summary>
	/// Starts the menu, opens Info and steps Back, so the view returned is Home as reached through
	/// the view history.
	/// </summary>
	static MenuView OpenHome()
	{
		Play.Start();
		MenuMaster.instance.LoadView("Info");
		MenuMaster.instance.Back();
		return Program.OpenView();
	}

	[Fact]
	public void HomeShowsLevelExperienceAndMedalsFromPlayerPrefs()
	{
		Play.Fresh();
		PlayerPrefs.SetInt("CURRENT_LEVEL", 3);
		PlayerPrefs.SetInt("CURRENT_EXP", 100);
		PlayerPrefs.SetInt("solist_COUNT", 5);
		PlayerPrefs.SetInt("squadron_COUNT", 4);
		PlayerPrefs.SetInt("fatalbert_COUNT", 3);
		PlayerPrefs.SetInt("official_COUNT", 2);
		PlayerPrefs.SetInt("airshow_COUNT", 1);

		MenuView home = OpenHome();

		Assert.Equal("Home", home.name);
		// The stored level 3 is shown as 4, with a grey leading zero for one-digit levels.
		Assert.Equal("LEVEL [808080]0[FFFFFF]4", Play.Label(home, "CurrentLevel"));
		// Level 3 needs 150 + 3*3*4 = 186.
		Assert.Equal("86 TO NEXT LEVEL", Play.Label(home, "ExpToNextLevel"));
		// The bar fills by experience over need: 100 / 186 ≈ 0.5376, compared to four decimal
		// places.
		Assert.Equal(100f / 186f, home.transform.Find("LevelProgress").GetComponent<UISprite>().fillAmount, 4);
		Assert.Equal("5/23", Play.Label(home, "Solista"));
		Assert.Equal("4/20", Play.Label(home, "Rombetto"));
		Assert.Equal("3/19", Play.Label(home, "LineaDavanti"));
		Assert.Equal("2/18", Play.Label(home, "Ufficiali"));
		Assert.Equal("1/4", Play.Label(home, "Airshow"));
	}

	[Fact]
	public void LevelTenAndAboveIsShownWithoutTheLeadingZero()
	{
		Play.Fresh();
		PlayerPrefs.SetInt("CURRENT_LEVEL", 9);

		MenuView home = OpenHome();

		Assert.Equal("LEVEL 10", Play.Label(home, "CurrentLevel"));
		// Same rule as above, with no experience: stored level 9 needs 150 + 9*9*4 = 474.
		Assert.Equal("474 TO NEXT LEVEL", Play.Label(home, "ExpToNextLevel"));
	}

	[Fact]
	public void ItalianLabelsComeFromTheLocalizationTable()
	{
		Play.Fresh();
		Localization.language = "Italian";
		try
		{
			MenuView home = OpenHome();
			Assert.Equal("LIVELLO [808080]0[FFFFFF]1", Play.Label(home, "CurrentLevel"));
			Assert.Equal("150 AL PROSSIMO LIVELLO", Play.Label(home, "ExpToNextLevel"));
		}
		finally
		{
			Localization.language = "English";
		}
	}
}
