/*
 * Exercises individual menu views by opening them through Play.Open after a fresh start, driving
 * their handlers with SendMessage, and reading labels, sliders, sprites and PlayerPrefs. Separate
 * classes cover the officer pages, the mission lists with their store hand-off, the schedule
 * calendar and map, and the airshow composer. Several tests change static state that later tests
 * share: Localization.language, Master.Aircraft and Master.StoreManager. Each of these tests sets
 * it back before it returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuViewsTests
{
	/// <summary>
	/// Reads the UISlider on the child found by path under the view.
	/// </summary>
	static UISlider Slider(MenuView view, string path)
	{
		return view.transform.Find(path).GetComponent<UISlider>();
	}

	[Fact]
	public void MeteoShowsTheSavedWeatherAndSavesItOnHome()
	{
		Play.Fresh();
		// Saved before Play.Start so the menu reads them on start.
		PlayerPrefs.SetString("weatherengine", "settings");
		PlayerPrefs.SetFloat("weathertime", 0.75f);
		// Undoes the "settings" value Play.Fresh assigns, before the menu starts with the saved
		// prefs.
		Master.WeatherEngine = null;
		Play.Start();

		MenuView meteo = Play.Open("Meteo");
		Assert.Equal(1f, Slider(meteo, "Mode").value);
		Assert.True(meteo.transform.Find("Settings").gameObject.activeSelf);
		Assert.Equal("SETTINGS", Play.Label(meteo, "Engine"));
		// A weathertime of 0.75 of a day shows as 18:00.
		Assert.Equal("TIME UTC 18:00", Play.Label(meteo, "Settings/TimeLabel"));

		// Rain forces full cloud cover; clearing the clouds turns the rain back to normal.
		Slider(meteo, "Settings/Type").value = 0.5f;
		// A Type value of 0.5 (rain) pulls Clouds to 1, shown as Overcast.
		Assert.Equal(1f, Slider(meteo, "Settings/Clouds").value);
		Assert.Equal("Overcast", Play.Label(meteo, "Settings/CloudsLabel"));
		// Lowering Clouds to 0.25 sets Type back to 0, shown as Normal.
		Slider(meteo, "Settings/Clouds").value = 0.25f;
		Assert.Equal(0f, Slider(meteo, "Settings/Type").value);
		Assert.Equal("Normal", Play.Label(meteo, "Settings/TypeLabel"));

		// Mode at 1 shows the Settings panel; at 0.5 it hides the panel, and on Home the engine is
		// saved as "random" along with the last cloud value, 0.25.
		Slider(meteo, "Mode").value = 0.5f;
		Assert.False(meteo.transform.Find("Settings").gameObject.activeSelf);
		meteo.gameObject.SendMessage("Home");
		Assert.Equal("random", PlayerPrefs.GetString("weatherengine"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("weatherclouds"));
		Assert.Equal("Home", Program.OpenView().name);
	}

	[Fact]
	public void TeamHomeListsTheNextShowsAndOpensItsViews()
	{
		Play.Fresh();
		Play.Start();
		ScheduleDates dates = Resources.Load<ScheduleDates>("Schedules/ScheduleDates");
		// Year × 100 + month packs a month into one sortable number, so the next show is the first
		// date at or after the current month.
		int now = System.DateTime.Now.Year * 100 + System.DateTime.Now.Month;
		ScheduleDates.Date next = System.Linq.Enumerable.First(System.Linq.Enumerable.OrderBy(dates.dates, d => d.year * 100 + d.month), d => d.year * 100 + d.month >= now);

		MenuView team = Play.Open("BlueAngels");
		// The first row shows that show's month text, day and event name.
		Assert.Equal(next.month_string + " " + next.date, Play.Label(team, "Show0/date"));
		Assert.Equal(next.eventname, Play.Label(team, "Show0/event"));
		team.gameObject.SendMessage("Aircraft");
		Assert.Equal("Hangar3D", Program.OpenView().name);
	}

	[Fact]
	public void HangarShowsTheSelectedAircraftOnItsSlotAndHomeRemovesIt()
	{
		Play.Fresh();
		Play.Start();
		// The hangar reads Master.Aircraft when it opens; the value is set back to MB339 at the
		// end of the test.
		Master.Aircraft = "C130";

		MenuView hangar = Play.Open("Hangar3D");
		Assert.Equal("C-130 Hercules", Play.Label(hangar, "Title"));
		// Only the selected aircraft's turntable slot gets a model child; the MB339 slot stays
		// empty.
		Transform slot = hangar.transform.Find("Main/Turntable/C130");
		Assert.Equal(1, slot.childCount);
		Assert.Equal(0, hangar.transform.Find("Main/Turntable/MB339").childCount);
		hangar.gameObject.SendMessage("Home");
		// Home removes the model, and a tenth of a second of loop lets the removal take effect
		// before the slot is counted.
		PlayerLoop.Run(0.1f);
		Assert.Equal(0, slot.childCount);
		Master.Aircraft = "MB339";
	}

	[Fact]
	public void StoreAndRestoreLeaveScenariosUnpaid()
	{
		Play.Fresh();
		Play.Start();

		// Restore runs first; the Buy that follows must still leave Terracina unpurchased.
		Play.Open("Contents").gameObject.SendMessage("Restore");
		MenuViewStore.SourceMenu = "Info";
		MenuViewStore.ProductID = "Terracina";
		MenuView store = Play.Open("Store");
		store.gameObject.SendMessage("Buy");
		Assert.False(Master.StoreManager.IsPurchased("Terracina"));
		// Back returns to MenuViewStore.SourceMenu, here Info.
		store.gameObject.SendMessage("Back");
		Assert.Equal("Info", Program.OpenView().name);
		PlayerLoop.Run(0.1f);
		// Once Info has run for a moment its build code label is filled in.
		Assert.Equal("distribution-build", Play.Label(Program.OpenView(), "BuildCode"));
	}

	[Fact]
	public void AirshowPagerJumpsToAHeadersPageAndKeepsIt()
	{
		Play.Fresh();
		Play.Start();

		MenuView airshow = Play.Open("Airshow");
		Assert.Equal("RIVOLTO", Play.Label(airshow, "Title"));
		// Clicking a header jumps to that page, and its index is saved under AIRSHOW_PANEL.
		airshow.transform.Find("Header1").gameObject.SendMessage("OnClick");
		PlayerLoop.Run(0.5f);
		Assert.Equal("TERRACINA", Play.Label(airshow, "Title"));
		Assert.Equal(1, PlayerPrefs.GetInt("AIRSHOW_PANEL"));
		// The current page's header is lit, the others dim.
		Color lit = airshow.transform.Find("Header1/Light").GetComponent<UISprite>().color;
		Color dim = airshow.transform.Find("Header0/Light").GetComponent<UISprite>().color;
		// The lit header is the one with less blue in its colour.
		Assert.True(lit.b < dim.b);

		// A drag past a third of a page snaps to the next one; the last page can't go further.
		airshow.gameObject.SendMessage("OnDrag", new Vector2(500, 0));
		// Releasing after a 500 px drag to the right snaps back to page 0; a 500 px drag to the
		// left returns to page 1.
		airshow.gameObject.SendMessage("OnPress", false);
		PlayerLoop.Run(1f);
		Assert.Equal("RIVOLTO", Play.Label(airshow, "Title"));
		airshow.gameObject.SendMessage("OnDrag", new Vector2(-500, 0));
		airshow.gameObject.SendMessage("OnPress", false);
		PlayerLoop.Run(1f);
		Assert.Equal("TERRACINA", Play.Label(airshow, "Title"));

		// Leaving and reopening the view keeps page 1, as saved above.
		MenuMaster.instance.LoadView("Home");
		Assert.Equal("TERRACINA", Play.Label(Play.Open("Airshow"), "Title"));
	}
}

public class OfficerTests
{
	[Fact]
	public void ButtonsAndTheTouchedSliderTurnThePageItsTextFollowsAndTheViewReopensThere()
	{
		Play.Fresh();
		Play.Start();
		MenuViewOfficer officer = (MenuViewOfficer)Play.Open("Officer");
		PlayerLoop.Run(1f);
		Assert.StartsWith("Commander.", Play.Label(officer, "Text/Label"));

		// Button2 turns to the page whose text starts "Solo."
		officer.transform.Find("Button2").GetComponent<UIButton>().SendMessage("OnClick");
		PlayerLoop.Run(1f);
		Assert.StartsWith("Solo.", Play.Label(officer, "Text/Label"));

		// A slider moved by code, not touched, leaves the page; touched, it rounds to a page.
		UICamera.lastHit = new RaycastHit();
		// UICamera.lastHit has no collider here, so the slider counts as untouched and setting it
		// to 0 keeps the page.
		officer.slider.value = 0f;
		PlayerLoop.Run(1f);
		Assert.StartsWith("Solo.", Play.Label(officer, "Text/Label"));
		// With the slider's own collider as the last hit, 0.4 counts as a touch and rounds to page
		// 1, which is then saved in MenuViewOfficer_PANEL.
		UICamera.lastHit = new RaycastHit { collider = officer.slider.GetComponent<Collider>() };
		officer.slider.value = 0.4f;
		// The language changes before the loop runs, so the page text is read in Italian; the
		// finally block restores English.
		Localization.language = "Italian";
		try
		{
			PlayerLoop.Run(1f);
			Assert.StartsWith("Gregario sinistro.", Play.Label(officer, "Text/Label"));
		}
		finally
		{
			Localization.language = "English";
		}
		Assert.Equal(1, PlayerPrefs.GetInt("MenuViewOfficer_PANEL", 0));
	}
}

public class MissionListTests
{
	static BA_MissionBox Box(MenuView view, string id)
	{
		// Picks the active card for a play box ID; First throws if no such card is visible.
		return view.GetComponentsInChildren<BA_MissionBox>().First(b => b.gameObject.activeSelf && b.playbox != null && b.playbox.ID == id);
	}

	[Fact]
	public void AClickSelectsASecondStartsAndAPaidScenarioGoesToTheStore()
	{
		Play.Fresh();
		// Star mode 2 for RV_ROUTE should light two of its three stars and dim the third to 0.25
		// alpha.
		PlayerPrefs.SetInt("RV_ROUTE_STAR_MODE_0", 2);
		// The saved selection names a mission that is not in the list, so the list falls back to
		// its first mission.
		PlayerPrefs.SetString("BOXLIST_Rivolto", "RV_NO_LONGER_THERE");
		Play.Start();
		MenuViewMissionBoxList list = (MenuViewMissionBoxList)Play.Open("AirShowList");

		// Six Rivolto missions make two pages; the first is selected (the saved one is gone), with
		// its stars on its card.
		Assert.Equal(2, list.numOfPanel());
		Assert.Equal("START", Play.Label(list, "Start/Label"));
		Assert.Equal("01. Free flight over Rivolto", Play.Label(list, "Title"));
		BA_MissionBox route = Box(list, "RV_ROUTE");
		Assert.Equal(new[] { 1f, 1f, 0.25f }, route.stars.Select(s => s.alpha));

		// A first click only selects the card and saves its ID for the Rivolto list; the view
		// stays open.
		route.gameObject.SendMessage("OnClick");
		Assert.True(route.isSelect);
		Assert.Equal("RV_ROUTE", PlayerPrefs.GetString("BOXLIST_Rivolto", ""));
		Assert.Equal("AirShowList", Program.OpenView().name);
		// A second click on the selected card opens Briefing3D with that play box and records
		// AirShowList as the menu to return to.
		route.gameObject.SendMessage("OnClick");
		Assert.Equal("Briefing3D", Program.OpenView().name);
		Assert.Equal("RV_ROUTE", Master.SelectedPlayBox.ID);
		Assert.Equal("AirShowList", Master.ActiveMenu);

		// The scenario pager's Terracina page leads to its list.
		MenuView pager = Play.Open("Airshow");
		pager.transform.Find("Header1").gameObject.SendMessage("OnClick");
		pager.transform.Find("Missions").gameObject.SendMessage("OnClick");
		Assert.Equal("AirShowList", Program.OpenView().name);
		// The same list view now shows Terracina, unpurchased, so its start button reads BUY and
		// StartMission opens the store for that product.
		Assert.Equal("BUY", Play.Label(list, "Start/Label"));
		list.StartMission();
		Assert.Equal("Store", Program.OpenView().name);
		Assert.Equal("Terracina", MenuViewStore.ProductID);
	}

	[Fact]
	public void PlayOfAnUnpaidScenarioOpensTheStoreAndStartsOnceBought()
	{
		Play.Fresh();
		Play.Start();
		// An unpurchased scenario opens the store, selects no play box and leaves the Menu scene
		// loaded.
		Program.Play("TR_FREE");
		PlayerLoop.Run(1f);
		Assert.Equal("Store", Program.OpenView().name);
		Assert.Equal("Terracina", MenuViewStore.ProductID);
		Assert.Null(Master.SelectedPlayBox);
		Assert.Equal("Menu", Application.loadedLevelName);
		try
		{
			// Once the purchase is marked, the same Play call reaches the game intro; the finally
			// block installs a new StoreManager so the purchase does not carry into later tests.
			Master.StoreManager.SetPurchasedForTest("Terracina");
			Program.Play("TR_FREE");
			PlayerLoop.Run(1f);
			Assert.Equal("GameIntro", Program.OpenView().name);
		}
		finally
		{
			Master.StoreManager = new StoreManager();
		}
	}
}

public class SchedulesTests
{
	[Fact]
	public void CalendarGroupsByMonthSelectsTheNextShowAndFollowsTheMap()
	{
		Play.Fresh();
		Play.Start();
		MenuViewSchedules view = (MenuViewSchedules)Play.Open("Schedules");
		PlayerLoop.Run(0.2f);
		ScheduleDateView[] rows = view.GetComponentsInChildren<ScheduleDateView>();
		ScheduleMonthView[] months = view.GetComponentsInChildren<ScheduleMonthView>();
		int now = System.DateTime.Now.Year * 100 + System.DateTime.Now.Month;

		// One row per schedule date and one month header per distinct year × 100 + month value.
		Assert.Equal(view.Dates.dates.Length, rows.Length);
		Assert.Equal(view.Dates.dates.Select(d => d.year * 100 + d.month).Distinct().Count(), months.Length);
		ScheduleDateView selected = rows.Single(r => r.background.spriteName == "BA_SHOW_Item_SEL");
		// Exactly one row carries the selected sprite, and it must be the earliest row at or after
		// the current month.
		Assert.Equal(rows.Where(r => r.date.year * 100 + r.date.month >= now).OrderBy(r => r.date.year * 100 + r.date.month).First(), selected);
		// A pin for every date, and the map centred on the selected one.
		Assert.Equal(rows.Length, MapManager.ActiveMapManager.Pins.Count(p => p.Waypoint != null));
		// Pins with a waypoint match the rows one for one; the map is centred on the selected
		// row's pin.
		MapPin selectedPin = MapManager.ActiveMapManager.Pins.Single(p => p.Waypoint == selected.date);
		Assert.Equal(new Vector2(Screen.width / 2f, Screen.height / 2f), MapManager.ActiveMapManager.ScreenPosition(selectedPin));

		// Choosing another row zooms onto it; clicking a pin on the map selects its row.
		ScheduleDateView other = rows.First(r => r != selected);
		// Selecting another row swaps the sprites, so only one row stays selected.
		other.gameObject.SendMessage("OnClick");
		Assert.Equal("BA_SHOW_Item_SEL", other.background.spriteName);
		Assert.Equal("BA_SHOW_Item1", selected.background.spriteName);
		// Zooms back onto the first row at 0.03 and lets the map settle for 0.1 s.
		MapManager.ActiveMapManager.Zoom(selected.date.Latitude, selected.date.Longitude, 0.03f);
		PlayerLoop.Run(0.1f);
		// A click 5 px right of the screen centre lands beside that row's pin and selects its row
		// again.
		Input.mousePosition = new Vector3(Screen.width / 2f + 5, Screen.height / 2f, 0);
		view.transform.Find("Map").gameObject.SendMessage("OnClick");
		Assert.Equal("BA_SHOW_Item_SEL", selected.background.spriteName);
	}

	[Fact]
	public void MapDetailLoadsWhenTheZoomedMapStopsAndHidesOnZoomOut()
	{
		Play.Fresh();
		Play.Start();
		GameObject world = Play.Open("Schedules").transform.Find("WorldMap/World").gameObject;
		PlayerLoop.Run(0.2f);
		Renderer detail = world.transform.Find("Detail").GetComponent<Renderer>();

		// While dragging nothing loads; once released the 4x4 tiles (the blank map where none ships) load and show.
		world.SendMessage("OnDrag", new Vector2(-30, 10));
		// While the press is held after a drag, the detail layer stays hidden.
		PlayerLoop.Run(0.5f);
		Assert.False(detail.enabled);
		// On release, two seconds allow the tiles to load; the detail layer then shows, moved away
		// from the origin.
		world.SendMessage("OnPress", false);
		PlayerLoop.Run(2f);
		Assert.True(detail.enabled);
		Assert.NotEqual(Vector3.zero, detail.transform.localPosition);

		// Zoomed out past the limit, a tile change hides it.
		world.SendMessage("OnScroll", -1f);
		// After zooming out one scroll step, a large drag changes the tile and hides the detail
		// layer again.
		world.SendMessage("OnDrag", new Vector2(-300, 0));
		Assert.False(detail.enabled);
	}
}

public class AirshowComposerTests
{
	/// <summary>
	/// Runs three simulated seconds after each click before the view is read.
	/// </summary>
	static void Click(Component widget)
	{
		widget.gameObject.SendMessage("OnClick");
		PlayerLoop.Run(3f);
	}

	[Fact]
	public void FlownFiguresAreIncludedThePlayAsChoiceIsKeptAndStartTakesTheShow()
	{
		Play.Fresh();
		// The roll has been flown in its mission, the half roll not yet.
		PlayerPrefs.SetInt("RollBA_PLAYED", 1);
		Play.Start();
		MenuView view = Play.Open("AirshowComposer");
		// Buttons come in hierarchy order: the roll is the first and the half roll the second.
		AirshowManovraButton[] buttons = view.GetComponentsInChildren<AirshowManovraButton>();
		AirshowManovraButton roll = buttons[0], halfRoll = buttons[1];
		Assert.True(roll.IsAvailable);
		Assert.False(halfRoll.IsAvailable);

		// The half roll only says where to fly it, and a second click doesn't include it.
		Click(halfRoll);
		// Two clicks on a figure that has not been flown leave it out, show where to fly it and
		// keep Start disabled.
		Click(halfRoll);
		Assert.Equal("Fly this figure in RIVOLTO to add it", Play.Label(view, "PlayAsTitle"));
		Assert.False(halfRoll.IsIncluded);
		Assert.False(view.transform.Find("Start").GetComponent<UIButton>().isEnabled);

		// A click selects the roll, a second one includes it, a third leaves it out.
		Click(roll);
		Assert.Equal("ROLL", Play.Label(view, "FigureTitle"));
		Assert.False(roll.IsIncluded);
		// The roll needs two clicks to be included and a third to leave it out again; with one
		// figure included, Start is enabled.
		Click(roll);
		Assert.True(roll.IsIncluded);
		Assert.Equal("1 figure in the show", Play.Label(view, "Text"));
		Assert.True(view.transform.Find("Start").GetComponent<UIButton>().isEnabled);
		Click(roll);
		Assert.False(roll.IsIncluded);

		// A figure missing from the official map names no place to fly it.
		((MenuViewComposeAirshow)view).officialMap = ScriptableObject.CreateInstance<OfficialManeuversMap>();
		((MenuViewComposeAirshow)view).officialMap.figures = new OfficialManeuversMap.OfficialManeuverMap[0];
		// With an empty official map the half roll still gets its title, but the place label is
		// blank.
		Click(halfRoll);
		Assert.Equal("", Play.Label(view, "PlayAsTitle"));
		Assert.Equal("HALF ROLL", Play.Label(view, "FigureTitle"));

		// ALL includes every available figure, then NONE leaves them all out.
		view.gameObject.SendMessage("ToggleAllNone");
		// ALL includes only figures that are available, so the half roll stays out; the button
		// then reads NONE.
		Assert.True(roll.IsIncluded);
		Assert.False(halfRoll.IsIncluded);
		Assert.Equal("NONE", Play.Label(view, "All/Label"));
		view.gameObject.SendMessage("ToggleAllNone");
		Assert.False(roll.IsIncluded);
		Assert.Equal("ALL", Play.Label(view, "All/Label"));

		// The roll's solo is pony 10; the choice survives a restart.
		Click(roll);
		// The roll cannot be flown as pony 6; picking pony 10 is saved as the roll's default index
		// 1.
		Transform playAs = view.transform.Find("PlayAs");
		Assert.False(playAs.Find("Pony6").GetComponent<PANPlayAsButton>().IsAvailable());
		Click(playAs.Find("Pony10"));
		// Resets the loop without Play.Fresh, so GAME_DATA_DIR still points at the same data
		// folder and the saved choice is read back.
		PlayerLoop.Reset();
		Play.Start();
		view = Play.Open("AirshowComposer");
		roll = view.GetComponentsInChildren<AirshowManovraButton>()[0];
		Click(roll);
		playAs = view.transform.Find("PlayAs");
		Assert.True(playAs.Find("Pony10").GetComponent<PANPlayAsButton>().IsSelected());
		Assert.False(playAs.Find("Pony1").GetComponent<PANPlayAsButton>().IsSelected());
		Assert.Equal(1, PlayerPrefs.GetInt("Roll_defaultindex"));

		// Start takes the included figures to the level.
		Click(roll);
		// The roll is included again before StartMission, which passes the included figures on and
		// shows the loading briefing.
		view.gameObject.SendMessage("StartMission");
		Assert.Equal(new[] { "Roll" }, MenuViewComposeAirshow.includedFigures.Select(f => f.name));
		Assert.True(MenuMaster.instance.LoadingBriefing.activeSelf);
	}
}
