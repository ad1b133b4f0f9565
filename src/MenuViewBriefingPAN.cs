/*
 * Shows a briefing screen for the maneuvers found under Main, including inactive ones. On open,
 * the first maneuver whose id matches the selected play box ID is shown alone with its title. If
 * none matches, all maneuvers are hidden and the aircraft menu shows the aircraft description,
 * plus PANModel for "PAN" or "PAN1". Next and Prev step through the maneuvers with wraparound,
 * keeping the index in Master.ManovraSelected. Play and Back hide the maneuvers and the aircraft
 * menu.
 */
using UnityEngine;

public class MenuViewBriefingPAN : MenuView
{
	public UILabel LblTitle;

	public UILabel LblSubtitle;

	public UISprite Header;

	public GameObject AircraftMenu;

	public GameObject mainCamera;

	public GameObject PANModel;

	protected ManovraBriefing[] manovre;

	public override void InitView()
	{
		base.InitView();
		// Passing true includes inactive children, which matters because this view deactivates
		// every maneuver.
		manovre = Main.GetComponentsInChildren<ManovraBriefing>(true);
		if (SelectManovra(Master.SelectedPlayBox.ID))
		{
			return;
		}
		foreach (ManovraBriefing manovraBriefing in manovre)
		{
			manovraBriefing.gameObject.SetActive(false);
		}
		LblTitle.text = Master.SelectedAircraftItem.Description;
		AircraftMenu.SetActive(true);
		switch (Master.SelectedPlayBox.aircraft)
		{
		case "PAN":
		case "PAN1":
			PANModel.SetActive(true);
			break;
		}
	}

	public override void Back()
	{
		foreach (ManovraBriefing manovraBriefing in manovre)
		{
			manovraBriefing.gameObject.SetActive(false);
		}
		AircraftMenu.SetActive(false);
		PANModel.SetActive(false);
		base.Back();
	}

	private bool SelectManovra(string Id)
	{
		for (int i = 0; i < manovre.Length; i++)
		{
			// The first maneuver with a matching id wins.
			if (manovre[i].id == Id)
			{
				SelectManovra(i);
				return true;
			}
		}
		return false;
	}

	private void SelectManovra(int manovraIndex)
	{
		// Wraparound with 4 maneuvers: Next from 3 gives 4, which becomes 0, and Prev from 0 gives
		// -1, which becomes 3.
		if (manovraIndex >= manovre.Length)
		{
			manovraIndex = 0;
		}
		if (manovraIndex < 0)
		{
			manovraIndex = manovre.Length - 1;
		}
		// Kept in Master so Next and Prev continue from this index.
		Master.ManovraSelected = manovraIndex;
		foreach (ManovraBriefing manovraBriefing in manovre)
		{
			manovraBriefing.gameObject.SetActive(false);
		}
		manovre[Master.ManovraSelected].gameObject.SetActive(true);
		LblTitle.text = manovre[Master.ManovraSelected].title;
	}

	public void Next()
	{
		SelectManovra(Master.ManovraSelected + 1);
	}

	public void Prev()
	{
		SelectManovra(Master.ManovraSelected - 1);
	}

	public void Play()
	{
		foreach (ManovraBriefing manovraBriefing in manovre)
		{
			manovraBriefing.gameObject.SetActive(false);
		}
		AircraftMenu.SetActive(false);
		MenuMaster.instance.LoadingBriefing.SetActive(true);
	}
}
