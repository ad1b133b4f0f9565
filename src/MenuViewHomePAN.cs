/*
 * Shows the player's level, experience bar and five medal counts, all read from PlayerPrefs when
 * the view initialises. InitView runs the base setup first, then UpdateLevelAndMedals builds the
 * texts with formatLevel and PointForNextLevel. Officer logs an analytics event and then opens the
 * "Officer" view.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuViewHomePAN : MenuViewHome {
	
	public UISprite levelProgress;
	public UILabel currentLevelLabel;
	public UILabel expToNextLevelLabel;
	
	
	public UILabel labelSolista;
	public UILabel labelRombetto;
	public UILabel labelLineaDavanti;
	public UILabel labelUfficiali;
	public UILabel  labelAirshow;

	public override void InitView()
	{
        base.InitView();

		UpdateLevelAndMedals();
    }
	
	 	
	void UpdateLevelAndMedals() {
		int currentLevel = PlayerPrefs.GetInt("CURRENT_LEVEL",0);
		int currentExp = PlayerPrefs.GetInt("CURRENT_EXP",0);
		currentLevelLabel.text = formatLevel(currentLevel);
		// Example: level 3 needs 150 + 3*3*4 = 186 points, so with 100 exp the label shows 86.
		expToNextLevelLabel.text = string.Format(Localization.Get("{0} TO NEXT LEVEL"), PointForNextLevel(currentLevel) - currentExp);
		var w = (float)currentExp;
		var max = (float)PointForNextLevel(currentLevel);
		// In the same example the bar fills to 100/186 ≈ 0.54; max is never below 150, so it is
		// never zero.
		float progress = w/max;
		levelProgress.fillAmount = progress;
		
		int CountSolista = PlayerPrefs.GetInt("solist_COUNT",0);
		int CountSquadron = PlayerPrefs.GetInt("squadron_COUNT",0);
		int CountFatalbert = PlayerPrefs.GetInt("fatalbert_COUNT",0);
		int CountOfficial = PlayerPrefs.GetInt("official_COUNT",0);
		int CountAirShow = PlayerPrefs.GetInt("airshow_COUNT",0);
		// Each label pairs a stored count with a fixed total written into its format string.
		labelLineaDavanti.text = string.Format("{0}/19", CountFatalbert);
		labelRombetto.text = string.Format("{0}/20", CountSquadron);
		labelSolista.text = string.Format("{0}/23", CountSolista);
		labelUfficiali.text = string.Format("{0}/18", CountOfficial);
		labelAirshow.text = string.Format("{0}/4", CountAirShow);
		
	}

	
	string formatLevel(int l) {
		string ret = Localization.Get("LEVEL") + " ";
		// The stored level is zero-based and shown plus one, so levels below 9 get a grey leading
		// 0: 4 shows as LEVEL 05, and 9 as LEVEL 10.
		if( l < 9 )
		{
			ret+="[808080]0[FFFFFF]";
		}
		ret+=(l+1);
		return ret;
	}
	
	int PointForNextLevel(int l)
	{
		int res = 150 + l*l*4;
		return res;
	}
	
    public void Officer()
    {
        RAnalytics.CustomEvent("MenuPan", new Dictionary<string, object>());
        MenuMaster.instance.LoadView("Officer");
    }
}
