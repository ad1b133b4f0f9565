/*
 * Builds the end-of-mission results screen from the run's accuracy and points in InGamePoints.
 * InitView grades stars for the current control mode and awards experience and medals. While the
 * inherited firsttime flag is set, it also writes that progress to PlayerPrefs and reports
 * achievements and leaderboard scores. It then fills the labels with the values from before the
 * run. Update plays a chain of stages: accuracy fill, then difficulty multiplier, then level bar,
 * then medal icons. The chain starts only after AndNowStartAccuracyAnimation is called, and it
 * reads fields that InitView computed. The button handlers at the end leave the screen for the
 * menu, a restart, the next level or the replay view.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class MenuViewWin : MenuView {

	public UIButton nextButtonLabel;
	public UISprite nextButtonBackground;
	public UILabel finalScore;

	public UISprite sprite;
	public GameObject background;

	public GameObject helpMedal;

	public UILabel helpLabel;

	public UISprite medalSummery;

	public UISprite levelProgress;
	public UISprite levelProgressNew;
	public UILabel newExp;
	public UILabel currentLevelLabel;
	public UILabel expToNextLevelLabel;

	public UILabel levelMul;

	/// <summary>
	/// Experience earned this run. InitView computes it and Update animates it into the level bar.
	/// </summary>
	int newexp = 0;
	public UILabel textInfoLabel;

	string textInfo = string.Empty;

	/// <summary>
	/// Level and experience as stored before this run. Both the result InitView saves and the
	/// replay in Update start from these values.
	/// </summary>
	int startLevelBeforeNewExp = 0;
	int startExpBeforeNewExp = 0;
	
	float levelMulFactor = 0f;


	public UILabel labelSolista;
	public UILabel labelRombetto;
	public UILabel labelLineaDavanti;
	public UILabel labelOfficial;
	public UILabel labelAirshow;

	public UISprite iconSolista;
	public UISprite iconRombetto;
	public UISprite iconLineaDavanti;
	public UISprite iconOfficial;
	public UISprite iconAirshow;

	/// <summary>
	/// Medal totals loaded from PlayerPrefs before this run. They are deliberately not updated
	/// after saving, so Update can show old total plus this run's gain.
	/// </summary>
	int solistaCount = 0;
	int rombettoCount = 0;
	int lineaDavantiCount = 0;
	int officialCount = 0,airshowCount = 0;

	/// <summary>
	/// Medals newly earned this run. Each figure adds to these at most once per category across all
	/// runs.
	/// </summary>
	int newOfficial = 0;
	int newSolist = 0;
	int newSquadron = 0;
	int newFatalbert = 0;

	int newAirshow = 0;

	/// <summary>
	/// Qualifying figures flown this run, counted whether or not the medal is new. Update lights a
	/// category's icon when its count is above zero.
	/// </summary>
	int hasOfficial = 0;
	int hasSolist = 0;
	int hasSquadron = 0;
	int hasFatalbert = 0;
	int hasAirshow = 0;

	int finalPoints;

	public UILabel title;
	public UILabel points;
	public UILabel extra;
	public UILabel total;

	public UISprite accuracy;
	public Stelle accuracyStar;
	public UILabel accuracyLabel;
	/// <summary>
	/// Sampled at the current accuracy fraction to tint the accuracy fill.
	/// </summary>
	public Gradient accuracyGradient;

	public UIWidget  easy;
	public UIWidget medium;
	public UIWidget sim;

	public UIWidget easyX1;
	public UIWidget mediumX2;
	public UIWidget simX3;

	public Stelle easyStar;
	public Stelle mediumStar;
	public Stelle simStar;

	/// <summary>
	/// Flags and start times for Update's animation chain. Each stage clears its own flag and sets
	/// the next one.
	/// </summary>
	bool startAccuracyAnimation = false;
	float startAccuracyTime = 0f;

	bool startMultiplierAnimation = false;
	float startMultiplerTime = 0f;

	bool startLevelAnimation = false;
	float startLevelTime = 0f;

	bool startMedalAnimation = false;
	float startMedalTime = 0f;

	public AudioSource whoshSound;
	public AudioSource pongSound;


	/// <summary>
	/// Handles a click on a medal icon. The clicked collider's GameObject name plus "_BRIEF",
	/// upper-cased, is used as the localization key, so each medal object's name must match a key.
	/// The help popup moves to the medal's local position, and its alpha tween restarts from the
	/// beginning so repeated clicks replay it.
	/// </summary>
	public void MedalClick()
	{
		helpLabel.text = Localization.Get((UICamera.lastHit.collider.gameObject.name + "_BRIEF").ToUpper());
		helpMedal.transform.localPosition = UICamera.lastHit.collider.transform.localPosition;

		helpMedal.GetComponent<TweenAlpha>().ResetToBeginning();
		helpMedal.GetComponent<TweenAlpha>().PlayForward();
	}

	public override void InitView ()
	{
		// Custom additive play boxes do not show the medal summary.
		if(Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.PlayAdditive)
			medalSummery.gameObject.SetActive(false);

		// Restores normal time in case gameplay left it scaled.
		Time.timeScale = 1;
		background.SetActive(true);
		// Resets every animated widget to its starting look (zero accuracy, half-transparent white
		// difficulty widgets, no stars), so Update's stages begin from a known state.
		accuracy.fillAmount = 0f;
		accuracyLabel.text = string.Format("{0:0}%", 0);
		accuracyStar.SetNumStelle(0);
		startAccuracyAnimation = false;

		easyX1.color = mediumX2.color = simX3.color = 
			easy.color = medium.color = sim.color = new Color(1, 1, 1, 0.5f);
		
		easyStar.SetNumStelle(0);
		mediumStar.SetNumStelle(0);
		simStar.SetNumStelle(0);

		levelMul.color = Color.white;
		
		Debug.Log(InGamePoints.instance.timeAccuracy);

		// Everything that awards progress or writes PlayerPrefs sits inside this block, so it runs
		// only when firsttime is set. The label setup after the block runs every time and reads
		// the fields this block leaves behind.
		if (firsttime) {
			// Accuracy is accumulated as a running sum plus a count, not as an average.
			float acc = PlayerPrefs.GetFloat ("AVERAGE_ACCURACY", 0f);
			int accuracyCount = PlayerPrefs.GetInt ("AVERAGE_ACCURACY_COUNT", 0);
			PlayerPrefs.SetFloat ("AVERAGE_ACCURACY", acc + InGamePoints.instance.AverageAccuracy);
			PlayerPrefs.SetInt ("AVERAGE_ACCURACY_COUNT", accuracyCount + 1);

			newexp = 0;

			// Best star count per play box and control mode. Beating it grants a one-off bonus of
			// 25 × (ControlMode + 1), for example 50 in mode 1. The stored best is raised further
			// down, only for standard maneuvers and for airshows with all 18 figures.
			int starmode = PlayerPrefs.GetInt (Master.SelectedPlayBox.ID + "_STAR_MODE_" + StateManager.ActiveStateManager.ControlMode, 0);
			int stars = numStar (InGamePoints.instance.AverageAccuracy);
			if (stars > starmode) {
				newexp+= (25*(1+StateManager.ActiveStateManager.ControlMode)); //Nuove stelle
			}

			// While FIRST_ACCESS is still 1, the tutorial-completion event is tried first. If
			// CustomEventFirstTimeOnly returns false, the ordinary ManouversEnd event is sent
			// instead.
			if (PlayerPrefs.GetInt ("FIRST_ACCESS", 1) == 1) {
				if (!RAnalytics.CustomEventFirstTimeOnly ("TutorialMissionEnd", new Dictionary<string, object> () { { "score", stars } })) {
					RAnalytics.CustomEvent ("ManouversEnd", new Dictionary<string, object> () {
						{ "level", Master.SelectedPlayBox.ScenarioName }, 
						{ "mission_id", Master.SelectedPlayBox.ID }, 
						{ "difficulty", Master.ControlMode }, 
						{ "score", stars }
					});
				}
			} else {
				RAnalytics.CustomEvent ("ManouversEnd", new Dictionary<string, object> () { 
					{ "level", Master.SelectedPlayBox.ScenarioName }, 
					{ "mission_id", Master.SelectedPlayBox.ID }, 
					{ "difficulty", Master.ControlMode }, 
					{ "score", stars }
				});
			}

			lineaDavantiCount = PlayerPrefs.GetInt("fatalbert_COUNT", 0);
			rombettoCount = PlayerPrefs.GetInt("squadron_COUNT", 0);
			solistaCount = PlayerPrefs.GetInt("solist_COUNT", 0);
			officialCount = PlayerPrefs.GetInt("official_COUNT", 0);
			airshowCount = PlayerPrefs.GetInt("airshow_COUNT", 0);
			textInfo = string.Empty;

			newAirshow = 0;

			// includedFigures, playas and ponies are parallel lists: index i in each describes the
			// same flown figure. The award loop below relies on this alignment.
			List<AerobaticFigure> includedFigures = new List<AerobaticFigure>();
			List<int> playas = new List<int> ();
			List<int> ponies = new List<int> ();

			if (Level.ActiveLevel as Level_StandardManeuver != null) {
				if (stars > starmode) {
					PlayerPrefs.SetInt (Master.SelectedPlayBox.ID + "_STAR_MODE_" + StateManager.ActiveStateManager.ControlMode, stars);
				}
				Level_StandardManeuver lsm = Level.ActiveLevel as Level_StandardManeuver;
				includedFigures.Add (lsm.figure);

				playas.Add (lsm.playAs);
				ponies.Add (lsm.pony);

				// With at least one star, an official figure's first success adds an unlock
				// message. This check uses the mode-independent _THIS_PLAYED key, not the per-mode
				// key written in the loop below.
				if (stars > 0) {
					textInfo += Localization.Get("GREATING_SINGLE_MANEUVER");

					if (lsm.figure.isOfficial) {
						if (PlayerPrefs.GetInt (lsm.figure.name + "_THIS_PLAYED", 0) == 0) {
							textInfo += "\n" + string.Format (Localization.Get ("GREATING_UNLOCK_PAN"), lsm.figure.officialNumber);
							PlayerPrefs.SetInt (lsm.figure.name + "_THIS_PLAYED", 1);
						}
					}
				} else {
					// A failed maneuver shows the retry text in red bold at a larger font size. A
					// further line is added when the next play box exists and is still locked.
					textInfo += "[FF0000][b]" + Localization.Get("RETRY_MANEUVER_PAN");
					textInfoLabel.fontSize = 32;

					PlayBox nextPlayBox = PlayBox.PlayBoxes.FirstOrDefault (a => a.ID == Master.SelectedPlayBox.nextID);
					if (nextPlayBox != null && nextPlayBox.IsLocked ())
						textInfo += "\n" + Localization.Get ("RETRY_UNLOCK_NEXT_MANEUVER");
				}
			}

			if (Level.ActiveLevel as Level_Airshow != null) {
				if (stars > 0) {
					// The airshow medal needs exactly 18 composed figures. With fewer, the run
					// still earns experience and figure medals, but no airshow medal and no new
					// best-star record. The AIRSHOW_COMPLETED_ key limits newAirshow to one per
					// play box.
					if (MenuViewComposeAirshow.includedFigures.Count == 18) {
						textInfo += Localization.Get ("GREATING_AIRSHOW_PAN");
						if (stars > starmode) {
							PlayerPrefs.SetInt (Master.SelectedPlayBox.ID + "_STAR_MODE_" + StateManager.ActiveStateManager.ControlMode, stars);
						}

						hasAirshow = 1;

						if (PlayerPrefs.GetInt ("AIRSHOW_COMPLETED_" + Master.SelectedPlayBox.ID, 0) == 0) {
							newAirshow = 1;
							PlayerPrefs.SetInt ("AIRSHOW_COMPLETED_" + Master.SelectedPlayBox.ID, 1);
							textInfo += "\n" + string.Format (Localization.Get ("GREATING_AIRSHOW_MEDAL_PAN"), Master.SelectedPlayBox.ScenarioName);
						}

					} else {
						textInfo += "\n" + Localization.Get ("GREATING_AIRSHOW_NO_MEDAL_PAN");
					}

					// Each composed figure uses its saved variant index (default playAsDefault)
					// and its saved pony value (default 1).
					foreach (AerobaticFigure figure in MenuViewComposeAirshow.includedFigures) {
						includedFigures.Add (figure); 
						int playas_nr = PlayerPrefs.GetInt (figure.name + "_defaultindex", figure.playAsDefault);
						playas.Add (playas_nr); 
						ponies.Add (PlayerPrefs.GetInt (figure.name + "_default", 1));
					}
				} else {
					textInfo += Localization.Get ("RETRY_AIRSHOW_PAN");
				}
			}

			// Counts every included figure, successful or not. Custom additive play boxes are
			// excluded.
			if(Master.SelectedPlayBox.playBoxType != PlayBox.PlayBoxType.PlayAdditive)
				PlayerPrefs.SetInt ("TOTAL_MANEUVER_PERFORMED", PlayerPrefs.GetInt ("TOTAL_MANEUVER_PERFORMED", 0) + (includedFigures.Count));

			newOfficial = 0;
			newSolist = 0;
			newSquadron = 0;
			newFatalbert = 0;


			// Each figure is judged on the run's overall stars and accuracy, not on a per-figure
			// score.
			for (int i = 0; i < includedFigures.Count; i++) {

				AerobaticFigure figure = includedFigures [i];

				//Count maneuvers
				if (PlayerPrefs.GetInt (figure.name + "_THIS_PLAYED" + StateManager.ActiveStateManager.ControlMode, 0) == 0) {
					PlayerPrefs.SetInt (figure.name + "_THIS_PLAYED" + StateManager.ActiveStateManager.ControlMode, 1);
				}

				//Get exp only for succesful figures
				if (stars > 0) {
					// Each successful figure adds 10 × (ControlMode + 1) × (0.5 + 0.5 × accuracy),
					// truncated to an int. In mode 1 at 0.8 accuracy that is 10 × 2 × 0.9 = 18, so
					// an 18-figure airshow earns 324 plus any new-star bonus.
					newexp += (int)(10 * ((StateManager.ActiveStateManager.ControlMode + 1)) * ((0.5f + 0.5f * (InGamePoints.instance.AverageAccuracy))));
				}

				// The has* counters grow for every qualifying figure and only decide which icons
				// light up. The new* counters grow only when the figure's PlayerPrefs flag was
				// still unset, and the flag is set at the same time.
				if (stars > 0) {
					if (figure.isOfficial)
						hasOfficial++;

					if (figure.isOfficial && PlayerPrefs.GetInt (figure.name + "BA_PLAYED", 0) == 0) {
						newOfficial++;
						PlayerPrefs.SetInt (figure.name + "BA_PLAYED", 1);
					}

					bool fatalbert_pony = false;
					bool squadron_pony = false;
					bool solist_pony = false;

					Maneuver m = figure.Maneuvers [playas [i]];
					int pony = ponies[i];

					Debug.LogFormat("Pony {0}", pony);

					// Pony values 1 to 5, 6 to 9 and exactly 10 select the three categories. Any
					// other value earns none of them.
					if (pony >= 1 && pony <= 5) {
						fatalbert_pony = true;
					} else if (pony >= 6 && pony <= 9) {
						squadron_pony = true;
					} else if (pony == 10) {
						solist_pony = true;	
					}

					if (fatalbert_pony)
						hasFatalbert++;

					if (fatalbert_pony && PlayerPrefs.GetInt (figure.name + "BA_C130", 0) == 0) {
						newFatalbert++;	
						PlayerPrefs.SetInt (figure.name + "BA_C130", 1);
						Debug.Log ("Medal LINEADAVANTI");
					}

					if (squadron_pony)
						hasSquadron++;

					if (squadron_pony && PlayerPrefs.GetInt (figure.name + "BA_SQUADRON", 0) == 0) {
						newSquadron++;
						PlayerPrefs.SetInt (figure.name + "BA_SQUADRON", 1);
						Debug.Log ("Medal ROMBETTO");
					}
					
					if (solist_pony)
						hasSolist++;

					if (solist_pony && PlayerPrefs.GetInt (figure.name + "BA_SOLIST", 0) == 0) {
						newSolist++;
						PlayerPrefs.SetInt (figure.name + "BA_SOLIST", 1);
						Debug.Log ("Medal SOLISTA");
					}
				}

			}

			// Saves the new medal totals. The *Count fields keep their pre-run values so Update
			// can show old plus new.
			PlayerPrefs.SetInt ("solist_COUNT", solistaCount + newSolist);
			PlayerPrefs.SetInt ("squadron_COUNT", rombettoCount + newSquadron);
			PlayerPrefs.SetInt ("fatalbert_COUNT", lineaDavantiCount + newFatalbert);
			PlayerPrefs.SetInt ("official_COUNT", officialCount + newOfficial);
			PlayerPrefs.SetInt ("airshow_COUNT", airshowCount + newAirshow);

			// Level-up loop: leaving level l needs PointForNextLevel(l), and leftover experience
			// carries into the next level. From level 0 with 140 exp, gaining 30 gives 170 > 150,
			// so 20 carries into level 1. Since 20 is not above 154, level 1 with 20 exp is
			// stored. Because the test is strictly greater, reaching exactly the requirement does
			// not level up.
			startLevelBeforeNewExp = PlayerPrefs.GetInt ("CURRENT_LEVEL", 0);
			startExpBeforeNewExp = PlayerPrefs.GetInt ("CURRENT_EXP", 0);

			int level = startLevelBeforeNewExp;
			int currentExpBeforeNewExp = startExpBeforeNewExp;

			int expadd = newexp;

			while (currentExpBeforeNewExp + expadd > PointForNextLevel (level)) {
				expadd = currentExpBeforeNewExp + expadd - PointForNextLevel (level);
				currentExpBeforeNewExp = 0;
				level++;
			}

			Debug.LogFormat ("CURRENT LEVEL:{0} STARTEXP:{1} POINTFORLEVEL:{2} EXPGAINED:{3} NEWLEVEL:{4} newExp:{5}", 
				startLevelBeforeNewExp, startExpBeforeNewExp, PointForNextLevel (startLevelBeforeNewExp), newexp, level, expadd);
			PlayerPrefs.SetInt ("CURRENT_LEVEL", level);
			PlayerPrefs.SetInt ("CURRENT_EXP", currentExpBeforeNewExp + expadd);



			textInfoLabel.text = textInfo;

			// Score = (points + extra) × (ControlMode + 1) × (1 + 0.1 × level). The level is read
			// after it was saved, so a level gained this run already raises the multiplier. For
			// example, 1000 + 200 points in mode 2 at level 5 give 1200 × 3 × 1.5 = 5400.
			finalPoints =  (int)((InGamePoints.instance.points + InGamePoints.instance.extra) * (StateManager.ActiveStateManager.ControlMode + 1) * (1+((PlayerPrefs.GetInt ("CURRENT_LEVEL", 0))*0.1f)));
			// Additive play boxes keep no record, so they always compare against 0.
			int lastFinalPoints = Master.SelectedPlayBox.playBoxType != PlayBox.PlayBoxType.PlayAdditive ? PlayerPrefs.GetInt (Master.SelectedPlayBox.ID + "_POINTS_RECORD", 0) : 0;

			// Achievement progress is each medal total as a percentage of 23, 20, 19, 18 and 4,
			// the same maxima shown on the labels. It is reported only when the local user is
			// authenticated.
			float percSolist = (solistaCount + newSolist) / 23.0f * 100.0f;
			float percSqua1 = (rombettoCount + newSquadron) / 20.0f * 100.0f;
			float percLine1a = (lineaDavantiCount + newFatalbert) / 19.0f * 100.0f;
			float percOffic = (officialCount + newOfficial) / 18.0f * 100.0f;
			float percAir = (airshowCount + newAirshow) / 4.0f * 100.0f;

			if (Social.localUser.authenticated) {
				Debug.Log ("CALL progess");
				Social.ReportProgress ("ACHIEVEMENT_SOLIST_ID", percSolist, null);
				Social.ReportProgress ("ACHIEVEMENT_SQUADRON_ID", percSqua1, null);
				Social.ReportProgress ("ACHIEVEMENT_FATALBERT_ID", percLine1a, null);
				Social.ReportProgress ("ACHIEVEMENT_OFFICIAL_ID", percOffic, null);
				Social.ReportProgress ("ACHIEVEMENT_AIRSHOW_ID", percAir, null);
			}

			// A leaderboard score is sent only for a non-additive box, a score above the stored
			// record, and the Google market.
			if(Master.SelectedPlayBox.playBoxType != PlayBox.PlayBoxType.PlayAdditive && finalPoints > lastFinalPoints) {

				if(Master.Market == eMarket.GOOGLE) {
					Debug.Log("CALL ReportScore");
					Social.ReportScore (finalPoints, "LEADERBOARD_ID", null);
				}
				
			}

			// Zero stars shows a failure message. Otherwise the text depends on whether an earlier
			// record exists and whether this score beat it.
			if (stars == 0) {
				finalScore.text = "[FF0000]" + Localization.Get ("MISSIONFAILED");
			} else {
				if(lastFinalPoints > 0)
				{
					if(finalPoints > lastFinalPoints) {
						finalScore.text = string.Format(Master.AppCulture, Localization.Get("FINAL_SCORE_NEW_RECORD"), finalPoints, lastFinalPoints);
					}
					else {
						finalScore.text = string.Format(Master.AppCulture, Localization.Get("FINAL_SCORE_RECORD_LOW"), finalPoints, lastFinalPoints);
					}
				}
				else {
					finalScore.text = string.Format(Master.AppCulture, Localization.Get("FINAL_SCORE_NO_RECORD"), finalPoints);
				}

			}

			// The record keeps the higher of the two scores. The lifetime total is split into
			// whole millions in TOTAL_POINT_MM and a remainder below 1,000,000 in TOTAL_POINT. For
			// example, 999,000 + 5,400 adds one million and leaves 4,400.
			if(Master.SelectedPlayBox.playBoxType != PlayBox.PlayBoxType.PlayAdditive) {

				//Punteggio record
				PlayerPrefs.SetInt (Master.SelectedPlayBox.ID + "_POINTS_RECORD", 
				                    Mathf.Max (finalPoints, lastFinalPoints));

				//Punteggio totale
				int mm = PlayerPrefs.GetInt ("TOTAL_POINT_MM", 0);
				int total = finalPoints + PlayerPrefs.GetInt ("TOTAL_POINT", 0);

				while (total >= 1000000) {
					mm++;
					total-=1000000;
				}

				PlayerPrefs.SetInt("TOTAL_POINT_MM", mm);
				PlayerPrefs.SetInt ("TOTAL_POINT", total);

			}
		} 
	



		// Labels and icons start from pre-run values. Update's medal stage later turns earned
		// categories green and adds this run's gains.
		labelLineaDavanti.text = string.Format("{0}\n{1}/19", Localization.Get("LINEA DAVANTI"), lineaDavantiCount);
		labelRombetto.text = string.Format("{0}\n{1}/20", Localization.Get("ROMBETTO"), rombettoCount);
		labelSolista.text = string.Format("{0}\n{1}/23", Localization.Get("SOLISTA"), solistaCount);
		labelOfficial.text = string.Format("{0}\n{1}/18", Localization.Get("OFFICIAL"), officialCount);
		labelAirshow.text = string.Format("{0}\n{1}/4", Localization.Get("AIRSHOW"), airshowCount);

		iconSolista.color = Color.white;
		iconRombetto.color = Color.white;
		iconLineaDavanti.color = Color.white;
		iconOfficial.color = Color.white;
		iconAirshow.color = Color.white;

		// The level display starts at the pre-run level and experience. Update animates the gain
		// on top.
		currentLevelLabel.text = formatLevel(startLevelBeforeNewExp);
		expToNextLevelLabel.text = string.Empty;

		float levelProgressPerc = (float)startExpBeforeNewExp / PointForNextLevel(startLevelBeforeNewExp);

		levelProgress.fillAmount = levelProgressPerc;
		levelProgressNew.fillAmount = levelProgressPerc;

		newExp.text = string.Empty;

		// The level multiplier is shown as 1 + 0.1 × level, for example x1.50 at level 5.
		levelMul.text = string.Format(Master.AppCulture, "x{0:0.00}", 1+(startLevelBeforeNewExp*0.1f));


		//InGamePoints

		points.text = string.Format(Master.AppCulture, "{0:n0}", InGamePoints.instance.points);
		extra.text = string.Format(Master.AppCulture, "{0:n0}", InGamePoints.instance.extra);
		total.text = string.Format(Master.AppCulture,Localization.Get("TOTAL") + " {0:n0}", InGamePoints.instance.points + InGamePoints.instance.extra);


		// Custom additive boxes always disable Next and dim the medal summary.
		if(Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.PlayAdditive) {
			// The title comes from the own figure that LevelCustomManeuver flies.
			title.text = string.Format("{0} // {1}", LevelCustomManeuver.figure.info.location, LevelCustomManeuver.figure.info.title);
			
			nextButtonLabel.isEnabled = false;
			nextButtonBackground.color = Color.gray;
			
			medalSummery.color = new Color(medalSummery.color.r, medalSummery.color.g, medalSummery.color.b, 0.5f);
		}
		else {
			title.text = Master.SelectedPlayBox.NumberAndTitle;
			
			// Next is enabled only when a box with nextID exists and is unlocked.
			PlayBox nextBox = PlayBox.PlayBoxes.FirstOrDefault(a => a.ID == Master.SelectedPlayBox.nextID);
			if(nextBox != null && !nextBox.IsLocked()) {
				nextButtonLabel.isEnabled = true;
				nextButtonBackground.color = Color.white;
			}
			else {
				nextButtonLabel.isEnabled = false;
				nextButtonBackground.color = Color.gray;
			}
			
			medalSummery.color = new Color(medalSummery.color.r, medalSummery.color.g, medalSummery.color.b, 1f);
		}
		
		base.InitView ();
	}

	/// <summary>
	/// Experience needed to leave level l is 150 + 4l², so 150 at level 0 and 186 at level 3.
	/// InitView and Update both loop over this formula, so changing it changes stored levels and
	/// the animation together.
	/// </summary>
	int PointForNextLevel(int l)
	{
		int expForLevel = (150 + (l * l) * 4);

		return expForLevel;
	}

	/// <summary>
	/// Levels are stored zero-based but shown one-based. A single-digit result gets a grey leading
	/// zero through NGUI colour tags, so l = 0 shows as 01 and l = 9 as 10.
	/// </summary>
	string formatLevel(int l)
	{
		string str = Localization.Get("LEVEL") + " ";

		if (l + 1 < 10)
			str += "[808080]0[FFFFFF]";
		str += (l + 1).ToString();

		return str;
	}

	/// <summary>
	/// Runs the stage chain; each stage starts the next: accuracy, then multiplier, then level,
	/// then medals. Nothing moves until AndNowStartAccuracyAnimation sets the first flag.
	/// </summary>
	void Update()
	{
		if(startAccuracyAnimation)
		{
			// Each frame lerps from the current fill toward the run accuracy, by a factor that
			// reaches 1 after 0.5 s, so the fill eases in. Once it is within 0.01 it snaps to the
			// target, pops the total and starts the multiplier stage.
			float perc = Mathf.Clamp01((Time.time - startAccuracyTime) / 0.50f);
			
			float v = Mathf.Lerp(accuracy.fillAmount, InGamePoints.instance.AverageAccuracy, perc);

			if(Mathf.Abs(v - InGamePoints.instance.AverageAccuracy) < 0.01f) {

				v = InGamePoints.instance.AverageAccuracy;
				total.color = Color.green;
				NGUIPop.MakePop(total);
				startMultiplierAnimation = true;
				startMultiplerTime = Time.time;
				startAccuracyAnimation = false;
			}
			
			accuracy.fillAmount = v;
			accuracy.color = accuracyGradient.Evaluate(v);
			accuracyLabel.text = string.Format("{0:0}%", v * 100);
			accuracyStar.SetNumStelle(numStar(v));

			// Only the current mode's difficulty star row rises, through SetNumStelleIfGreater, as
			// the fill passes each threshold.
			if(StateManager.ActiveStateManager.ControlMode == 0)
				easyStar.SetNumStelleIfGreater(numStar(v));
			if(StateManager.ActiveStateManager.ControlMode == 1)
				mediumStar.SetNumStelleIfGreater(numStar(v));
			if(StateManager.ActiveStateManager.ControlMode == 2)
				simStar.SetNumStelleIfGreater(numStar(v));
		}
		
		if(startMultiplierAnimation)
		{
			// Fades the current mode's widget from half-transparent white to green over 0.5 s.
			// Clamp01 makes perc reach exactly 1, which the completion check below depends on.
			float perc = Mathf.Clamp01((Time.time - startMultiplerTime) / 0.50f);
			
			if(StateManager.ActiveStateManager.ControlMode == 0)
				easy.color = Color.Lerp(new Color(1, 1, 1, 0.5f), Color.green, perc);
			if(StateManager.ActiveStateManager.ControlMode == 1)
				medium.color = Color.Lerp(new Color(1, 1, 1, 0.5f), Color.green, perc);
			if(StateManager.ActiveStateManager.ControlMode == 2) 
				sim.color = Color.Lerp(new Color(1, 1, 1, 0.5f), Color.green, perc);
			
			if(perc == 1) {
				if(StateManager.ActiveStateManager.ControlMode == 0) {
					easyX1.color = Color.Lerp(new Color(1, 1, 1, 0.5f), Color.green, perc);
					NGUIPop.MakePop(easyX1);
				}
				if(StateManager.ActiveStateManager.ControlMode == 1) {
					mediumX2.color = Color.Lerp(new Color(1, 1, 1, 0.5f), Color.green, perc);
					NGUIPop.MakePop(mediumX2);
				}
				if(StateManager.ActiveStateManager.ControlMode == 2) {
					simX3.color = Color.Lerp(new Color(1, 1, 1, 0.5f), Color.green, perc);
					NGUIPop.MakePop(simX3);
				}
				
				startMultiplierAnimation = false;
				
				startLevelAnimation = true;
				startLevelTime = Time.time;
				// Shows the gained experience before the level bar starts counting it.
				newExp.text = string.Format("+{0}", newexp);
				NGUIPop.MakePop(newExp);
			}
		}
		
		if(startLevelAnimation)
		{	
			float perc = Mathf.Clamp01((Time.time - startLevelTime) / 0.50f);
			
			// Replays InitView's level-up loop with a growing share of newexp, so the bar can wrap
			// through several levels. levelProgress shows the experience held at the current
			// level, and levelProgressNew adds the animated gain.
			int newexpToAnimate = (int)Mathf.Lerp(0, newexp, perc);
			int level = startLevelBeforeNewExp;
			int currentExpBeforeNewExp = startExpBeforeNewExp;
			
			int expadd = newexpToAnimate;

			while (currentExpBeforeNewExp + expadd > PointForNextLevel (level)) {
				expadd = currentExpBeforeNewExp + expadd - PointForNextLevel (level);
				currentExpBeforeNewExp = 0;
				level++;
			}

			int pointForLevelup = PointForNextLevel (level) - (currentExpBeforeNewExp + expadd);
			
			currentLevelLabel.text = formatLevel(level);
			expToNextLevelLabel.text = string.Format(Localization.Get("{0} TO NEXT LEVEL"), pointForLevelup);
			
			float newlevelpercanim = Mathf.Clamp01((float)(currentExpBeforeNewExp + expadd) / PointForNextLevel(level));
			float levelpercanim =  Mathf.Clamp01((float)currentExpBeforeNewExp / PointForNextLevel(level));
			
			levelProgress.fillAmount = levelpercanim;
			levelProgressNew.fillAmount = newlevelpercanim;
			
			if(perc == 1) {
				// At the end the multiplier shows the final level, and the medal stage is
				// scheduled 2 s later.
				levelMul.text = string.Format("x{0:0.00}", 1+(level*0.1f));
				levelMul.color = Color.green;
				NGUIPop.MakePop(levelMul);
				startLevelAnimation = false;
				
				whoshSound.Play();
				
				startMedalAnimation = true;
				startMedalTime = Time.time + 2;
			}
		}
		
		// Runs once. Each category with at least one qualifying figure this run turns green and
		// shows the new total, with a (+n) suffix when any medals were new.
		if(startMedalAnimation && (Time.time - startMedalTime > 0))
		{
			if(hasFatalbert > 0)
			{
				UIButton animButton = iconLineaDavanti.GetComponent<UIButton>();
				animButton.defaultColor = animButton.hover = iconLineaDavanti.color = labelLineaDavanti.color = Color.green;
				NGUIPop.MakePop(iconLineaDavanti);
				
				labelLineaDavanti.text = string.Format("{0}\n{1}/19{2}", Localization.Get("LINEA DAVANTI"), 
					(lineaDavantiCount + newFatalbert), (newFatalbert>0 ? string.Format(" (+{0})", newFatalbert) : string.Empty));
			}
			
			if(hasSquadron > 0) {
				UIButton animButton = iconRombetto.GetComponent<UIButton>();
				animButton.defaultColor = animButton.hover = iconRombetto.color = labelRombetto.color = Color.green;
				NGUIPop.MakePop(iconRombetto);
				
				labelRombetto.text = string.Format("{0}\n{1}/20{2}", Localization.Get("ROMBETTO"), 
					(rombettoCount + newSquadron), (newSquadron>0 ? string.Format(" (+{0})", newSquadron) : string.Empty));
			}
			
			if(hasSolist > 0) {
				UIButton animButton = iconSolista.GetComponent<UIButton>();
				animButton.defaultColor = animButton.hover = iconSolista.color = labelSolista.color = Color.green;
				NGUIPop.MakePop(iconSolista);
				
				labelSolista.text = string.Format("{0}\n{1}/23{2}", Localization.Get("SOLISTA"), 
					(solistaCount + newSolist), (newSolist>0 ? string.Format(" (+{0})", newSolist) : string.Empty));
			}
			
			if(hasOfficial > 0) {
				UIButton animButton = iconOfficial.GetComponent<UIButton>();
				animButton.defaultColor = animButton.hover = iconOfficial.color = labelOfficial.color = Color.green;
				NGUIPop.MakePop(iconOfficial);
				
				labelOfficial.text = string.Format("{0}\n{1}/18{2}", Localization.Get("OFFICIAL"), 
					(officialCount + newOfficial), (newOfficial>0 ? string.Format(" (+{0})", newOfficial) : string.Empty));
			}
			
			if(hasAirshow > 0) {
				UIButton animButton = iconAirshow.GetComponent<UIButton>();
				animButton.defaultColor = animButton.hover = iconAirshow.color = labelAirshow.color = Color.green;
				NGUIPop.MakePop(iconAirshow);
				
				labelAirshow.text = string.Format("{0}\n{1}/4{2}", Localization.Get("AIRSHOW"), 
					(airshowCount + newAirshow), (newAirshow>0 ? string.Format(" (+{0})", newAirshow) : string.Empty));
			}
			
			startMedalAnimation = false;
		}
	}

	/// <summary>
	/// Starts the animation chain and plays the pong sound.
	/// </summary>
	public void AndNowStartAccuracyAnimation()
	{
		startAccuracyAnimation = true;
		startAccuracyTime = Time.time;

		pongSound.Play ();
	}

	public void PlayPong()
	{
		pongSound.Play ();
	}

	/// <summary>
	/// Pops the final score label without touching any animation flag.
	/// </summary>
	public void AndFinalPointEnter()
	{
		NGUIPop.MakePop(finalScore);
	}

	/// <summary>
	/// Turns an accuracy between 0 and 1 into stars, with thresholds that loosen as the control
	/// mode rises. Every comparison is strict, so mode 0 at exactly 0.9 gives 2 stars, and mode 1
	/// at 0.7 gives 2. An unknown mode gives 0.
	/// </summary>
	int numStar(float c)
	{
		switch (StateManager.ActiveStateManager.ControlMode) {
		case 0:
			if (c > 0.9f)
				return 3;
			else if (c > 0.8f)
				return 2;
			else if (c > 0.5f)
				return 1;
			else
				return 0;
		case 1:
			if (c > 0.85f)
				return 3;
			else if (c > 0.65f)
				return 2;
			else if (c > 0.4f)
				return 1;
			else
				return 0;
		case 2:
			if (c > 0.75f)
				return 3;
			else if (c > 0.55f)
				return 2;
			else if (c > 0.3f)
				return 1;
			else
				return 0;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Clears FIRST_ACCESS and loads the menu scene. The submenu is chosen by the play box type.
	/// </summary>
	public void Menu()
	{
		PlayerPrefs.SetInt("FIRST_ACCESS", 0);

		if(Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.PlayAdditive)
			Master.ActiveMenu = "CustomManeuvers";
		else if(Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Airshow) 
			Master.ActiveMenu = "AirshowComposer";
		else
			Master.ActiveMenu =  "AirShowList";

		MenuMaster.PlaySceneLevel(Master.SceneMenu);
	}

	/// <summary>
	/// Ends the tutorial state the same way Next does. It then reloads the play box's scene, first
	/// picking a random aircraft when the box asks for one and resetting input calibration.
	/// </summary>
	public void Restart()
	{
		if (PlayerPrefs.GetInt ("FIRST_ACCESS", 1) == 1) {
			RAnalytics.CustomEventFirstTimeOnly ("TutorialEndRestart");
			PlayerPrefs.SetInt ("FIRST_ACCESS", 0);
		}
		
		Time.timeScale = 1;
		
		if(Master.SelectedPlayBox.randomAircraft)
		{
			Master.Aircraft = Master.GetRandomAircraft();
		}

		InputManager.ActiveInputManager.SetCalibration ();
		
		MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
	}

	public void Next()
	{
		if (PlayerPrefs.GetInt ("FIRST_ACCESS", 1) == 1) {
			RAnalytics.CustomEventFirstTimeOnly ("TutorialEndNext");
			PlayerPrefs.SetInt ("FIRST_ACCESS", 0);
		}
		
		Time.timeScale = 1;

		Level.ActiveLevel.LoadNextLevel();
	}

	/// <summary>
	/// Sends the tutorial replay event while FIRST_ACCESS is 1, but unlike the other buttons it
	/// leaves the flag set.
	/// </summary>
	public void Replay() {

		if (PlayerPrefs.GetInt ("FIRST_ACCESS", 1) == 1) {
			RAnalytics.CustomEventFirstTimeOnly ("TutorialEndReplay");
		}

		MenuMaster.instance.LoadView("Replay");

	}

}
