/*
 * Builds one button per figure in a six-column grid, lets the player select figures and include
 * the available ones, then starts an airshow with those included. Each button reports back through
 * SelectManovra, which refreshes the description, the play-as panel, the All/None label and the
 * Start and Detail buttons. For an unavailable figure, officialMap gives the play box that offers
 * it, and GoToScenario asks whether to leave for that scenario. StartMission copies the included
 * figures, optionally shuffled, into the static includedFigures, resets figureIndex and shows the
 * loading briefing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MenuViewComposeAirshow : MenuView
{
	public UITexture Header;

	public UILabelWriter title;

	public UILabelWriter text;

	public GameObject buttonReference;

	public OfficialManeuversMap officialMap;

	public AerobaticFigure[] figures;

	/// <summary>
	/// Button chosen last; OnEnable reselects it so the panels are redrawn.
	/// </summary>
	private AirshowManovraButton lastSelected;

	/// <summary>
	/// Filled in the same order as figures, so bottoni[i] and figures[i] describe the same figure.
	/// </summary>
	private List<AirshowManovraButton> bottoni = new List<AirshowManovraButton>();

	public MenuViewBriefingMini bmini;

	public static List<AerobaticFigure> includedFigures = null;

	public static int figureIndex;

	public UIToggle shuffle;

	public MenuViewAirshowPAN scenariMenu;

	public MenuViewQuestion menuViewQuestion;

	public UILabelWriter figureTitleUILabelWriter;

	public UILabelWriter playAsUILabelWriter;

	public PlayAsPanelScript playAsPanelScript;

	public UILabel allNoneUILabel;

	public UIButton startUIButton;

	public UILabel startUILabel;

	public UISprite startUIBackground;

	public UIButton detailUIButton;

	public UILabel detailUILabel;

	public UISprite detailUIBackground;

	/// <summary>
	/// State of the All/None toggle; when true the label reads NONE.
	/// </summary>
	private bool allIncluded;

	/// <summary>
	/// Play box that offers the selected unavailable figure; null when the figure is available or
	/// has no mapping, and GoToScenario does nothing while it is null.
	/// </summary>
	private PlayBox lastSelectedPlayBox;

	private void Awake()
	{
		Unselect();
		DisableStartButton();
		for (int i = 0; i < figures.Length; i++)
		{
			// Layout example: i = 6 gives column 0, row 1, so localPosition (-490, 114); columns
			// are 166 apart and each row sits 152 lower.
			int column = i % 6;
			int row = i / 6;
			GameObject button = UnityEngine.Object.Instantiate(buttonReference);
			// Clones share the template's parent and scale so they sit in the same UI panel.
			button.transform.parent = buttonReference.transform.parent;
			button.transform.localScale = buttonReference.transform.localScale;
			button.transform.localPosition = new Vector3(column * 166 - 490, -row * 152 + 266, 0f);
			bool isFreeBasic = false;
			// A missing key reads as 0, so the figure counts as not played.
			bool isPlayed = PlayerPrefs.GetInt(figures[i].name + "BA_PLAYED") == 1;
			bool isLocked = false;
			bottoni.Add(button.GetComponent<AirshowManovraButton>());
			// Buttons are numbered from 1, and the same number is used in the key string.
			button.GetComponent<AirshowManovraButton>().init(this, i + 1, $"PAN_SOLO_FIGURE_2016_{i + 1}", isPlayed, isFreeBasic, isLocked, figures[i]);
			// A figure without a title falls back to its object name, which the title label then
			// shows.
			if (string.IsNullOrEmpty(figures[i].title))
			{
				figures[i].title = figures[i].name;
			}
		}
		// The template is hidden once cloned, leaving only the clones visible.
		buttonReference.SetActive(false);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (lastSelected != null)
		{
			SelectManovra(lastSelected);
		}
	}

	public override void InitView()
	{
		base.InitView();
		if (lastSelected != null)
		{
			EnableDetailButton();
		}
		else
		{
			DisableDetailButton();
		}
		// Start is enabled only while at least one figure is included.
		if (IncludedFiguresCount() > 0)
		{
			EnableStartButton();
		}
		else
		{
			DisableStartButton();
		}
	}

	public void Unselect()
	{
		lastSelected = null;
		lastSelectedPlayBox = null;
		figureTitleUILabelWriter.setText(string.Empty, true);
		playAsUILabelWriter.setText(string.Empty, true);
		playAsPanelScript.gameObject.SetActive(false);
		DisableDetailButton();
	}

	/// <summary>
	/// Resets the toggle so the next ToggleAllNone includes all figures, and relabels it ALL.
	/// </summary>
	public void Uninclude()
	{
		allIncluded = false;
		allNoneUILabel.text = Localization.Get("ALL");
	}

	private void IncludeAll()
	{
		for (int i = 0; i < figures.Length; i++)
		{
			// Unavailable figures are left in whatever state they already had.
			if (bottoni[i].IsAvailable)
			{
				bottoni[i].IsIncluded = true;
			}
		}
		// The count can still be zero when no figure is available.
		if (IncludedFiguresCount() > 0)
		{
			EnableStartButton();
		}
		else
		{
			DisableStartButton();
		}
	}

	private void UnincludeAll()
	{
		for (int i = 0; i < figures.Length; i++)
		{
			// Excludes every figure, whether it is available or not.
			bottoni[i].IsIncluded = false;
		}
		DisableStartButton();
	}

	/// <summary>
	/// Matches lastSelectedPlayBox's scenario case-insensitively against
	/// scenariMenu.playBoxScenarios. On a match it stores the scenario name, the panel index under
	/// AIRSHOW_PANEL and the play box ID under "BOXLIST_" plus the scenario name, then loads the
	/// list. With no match nothing happens.
	/// </summary>
	private void YesLeave()
	{
		for (int i = 0; i < scenariMenu.playBoxScenarios.Length; i++)
		{
			if (scenariMenu.playBoxScenarios[i].Equals(lastSelectedPlayBox.ScenarioName, StringComparison.OrdinalIgnoreCase))
			{
				MenuViewMissionBoxList.PlayBoxScenarioName = lastSelectedPlayBox.ScenarioName;
				PlayerPrefs.SetInt("AIRSHOW_PANEL", i);
				PlayerPrefs.SetString("BOXLIST_" + lastSelectedPlayBox.ScenarioName, lastSelectedPlayBox.ID);
				MenuMaster.instance.LoadView("AirShowList");
				break;
			}
		}
	}

	public void GoToScenario()
	{
		if (lastSelectedPlayBox != null)
		{
			// The Question view is set up through static fields before it loads; answering No
			// reloads this composer.
			MenuViewQuestion.questionKey = "AIRSHOW_LEAVE";
			MenuViewQuestion.YesDelegate = YesLeave;
			MenuViewQuestion.NoDelegate = delegate
			{
				MenuMaster.instance.LoadViewImmediate("AirshowComposer");
			};
			MenuMaster.instance.LoadViewImmediate("Question");
		}
	}

	public void SelectManovra(AirshowManovraButton manovra)
	{
		if (lastSelected != null && manovra != lastSelected)
		{
			lastSelected.UpdateState(false);
		}
		int manovraIndex = bottoni.IndexOf(manovra);
		lastSelectedPlayBox = null;
		if (manovra.IsAvailable)
		{
			// With exactly 1 included figure the AIRSHOWCOMPOSE_N1 text is used; with 0 or 3,
			// AIRSHOWCOMPOSE_N gets the count.
			int included = bottoni.Where((AirshowManovraButton a) => a.IsIncluded).Count();
			text.setText(string.Format(Localization.Get((included != 1) ? "AIRSHOWCOMPOSE_N" : "AIRSHOWCOMPOSE_N1"), included), true);
		}
		else
		{
			OfficialManeuversMap.OfficialManeuverMap officialManeuverMap = officialMap.figures.Where((OfficialManeuversMap.OfficialManeuverMap a) => a.figure == figures[manovraIndex]).FirstOrDefault();
			if (officialManeuverMap != null)
			{
				// playBoxID lists IDs each followed by ";", so for "A1;B2;" the boxes with ID A1
				// or B2 match, and the first in PlayBox.PlayBoxes order is taken.
				lastSelectedPlayBox = PlayBox.PlayBoxes.Where((PlayBox a) => officialManeuverMap.playBoxID.Contains(a.ID + ";")).FirstOrDefault();
			}
			if (lastSelectedPlayBox != null)
			{
				// The uppercased scenario name is the localization key.
				text.setText(string.Format(Localization.Get("AIRSHOWCOMPOSE_NOAVAILABLE"), Localization.Get(lastSelectedPlayBox.ScenarioName.ToUpper())), true);
			}
			else
			{
				text.setText(string.Empty, false);
			}
		}
		lastSelected = manovra;
		// The scan stops at the first figure that is not both available and included; only a full
		// pass switches the label to NONE.
		allIncluded = true;
		int j = 0;
		while (allIncluded && j < figures.Length)
		{
			allIncluded &= (bottoni[j].IsAvailable && bottoni[j].IsIncluded);
			j++;
		}
		if (allIncluded)
		{
			allNoneUILabel.text = Localization.Get("NONE");
		}
		Debug.Log(figures[manovraIndex].title);
		figureTitleUILabelWriter.setText(figures[manovraIndex].title, true);
		if (manovra.IsAvailable)
		{
			playAsUILabelWriter.setText(Localization.Get("PLAY_AS_PONY"), true);
			playAsPanelScript.gameObject.SetActive(true);
			// lastSelected was just set to manovra, so this index equals manovraIndex.
			playAsPanelScript.InitView(figures[bottoni.IndexOf(lastSelected)]);
		}
		else
		{
			// The map lookup above finds no play box for a figure missing from the map.
			if (lastSelectedPlayBox != null)
			{
				playAsUILabelWriter.setText(string.Format(Localization.Get("AIRSHOWCOMPOSE_NOAVAILABLE"), Localization.Get(lastSelectedPlayBox.ScenarioName.ToUpper())), true);
			}
			else
			{
				playAsUILabelWriter.setText(string.Empty, false);
			}
			playAsPanelScript.gameObject.SetActive(false);
		}
		EnableDetailButton();
		if (IncludedFiguresCount() > 0)
		{
			EnableStartButton();
		}
		else
		{
			DisableStartButton();
		}
	}

	/// <summary>
	/// If any figure is included, every figure is excluded; otherwise every available one is
	/// included, and the labels and Start button are not refreshed here.
	/// </summary>
	public void All()
	{
		Unselect();
		if (bottoni.Where((AirshowManovraButton a) => a.IsIncluded).Count() > 0)
		{
			for (int i = 0; i < figures.Length; i++)
			{
				bottoni[i].IsIncluded = false;
			}
		}
		else
		{
			for (int j = 0; j < figures.Length; j++)
			{
				if (bottoni[j].IsAvailable)
				{
					bottoni[j].IsIncluded = true;
				}
			}
		}
	}

	public void ToggleAllNone()
	{
		Unselect();
		// Clears the selection first, then flips the toggle and applies it to every button.
		allIncluded = !allIncluded;
		if (allIncluded)
		{
			allNoneUILabel.text = Localization.Get("NONE");
			IncludeAll();
		}
		else
		{
			allNoneUILabel.text = Localization.Get("ALL");
			UnincludeAll();
		}
	}

	public void Detail()
	{
		if (lastSelected != null)
		{
			// Hands the selected figure to the mini briefing, and this view is kept active after
			// that view loads.
			bmini.figure = figures[bottoni.IndexOf(lastSelected)];
			MenuMaster.instance.LoadViewImmediate("MiniBriefing");
			base.gameObject.SetActive(true);
		}
	}

	public int IncludedFiguresCount()
	{
		int count = 0;
		for (int i = 0; i < figures.Length; i++)
		{
			if (bottoni[i].IsIncluded)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Keeps figure order unless shuffle is on; with nothing included, no loading starts.
	/// </summary>
	public void StartMission()
	{
		figureIndex = 0;
		includedFigures = new List<AerobaticFigure>();
		for (int i = 0; i < figures.Length; i++)
		{
			if (bottoni[i].IsIncluded)
			{
				includedFigures.Add(figures[i]);
			}
		}
		if (includedFigures.Count > 0)
		{
			if (shuffle.value)
			{
				// Each OrderBy pass gives every element a fresh random key, and five passes run in
				// a row.
				includedFigures = includedFigures.OrderBy((AerobaticFigure a) => UnityEngine.Random.Range(2, 234456)).ToList();
				includedFigures = includedFigures.OrderBy((AerobaticFigure a) => UnityEngine.Random.Range(2, 234456)).ToList();
				includedFigures = includedFigures.OrderBy((AerobaticFigure a) => UnityEngine.Random.Range(2, 234456)).ToList();
				includedFigures = includedFigures.OrderBy((AerobaticFigure a) => UnityEngine.Random.Range(2, 234456)).ToList();
				includedFigures = includedFigures.OrderBy((AerobaticFigure a) => UnityEngine.Random.Range(2, 234456)).ToList();
			}
			MenuMaster.instance.LoadingBriefing.SetActive(true);
		}
	}

	/// <summary>
	/// Selection and inclusion are cleared before returning to the airshow list.
	/// </summary>
	public override void Back()
	{
		Unselect();
		UnincludeAll();
		MenuMaster.instance.LoadView("AirShowList");
	}

	private void EnableStartButton()
	{
		startUIButton.isEnabled = true;
		startUIBackground.color = Color.white;
	}

	/// <summary>
	/// The disabled state is also shown by greying the background.
	/// </summary>
	private void DisableStartButton()
	{
		startUIButton.isEnabled = false;
		startUIBackground.color = Color.gray;
	}

	private void EnableDetailButton()
	{
		detailUIButton.isEnabled = true;
		detailUIBackground.color = Color.white;
	}

	private void DisableDetailButton()
	{
		detailUIButton.isEnabled = false;
		detailUIBackground.color = Color.gray;
	}
}
