/*
 * Runs a custom aerobatic figure mission. The static figure, FlyObject, playAs and maneuver fields
 * are set before the level loads and are read in Awake. Awake loads the figure's maneuvers if
 * needed, picks the player's maneuver and gear, loads the airport world and spawns an intro
 * sequence wired to call StartMission. InitMission builds the trajectory render, magnetic trailer,
 * HUDs and one bot per other maneuver, all inactive, and places the player at the first recorded
 * sample. StartMission, which runs once, hides the intro and activates these objects.
 * TrajectoryEnd stops scoring and calls Win two seconds later, and Win opens the replay view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelCustomManeuver : Level_Mission {

	/// <summary>
	/// Must be assigned before Awake runs, since Awake reads figure.info without a null check.
	/// </summary>
	public static CustomAerobaticFigure figure = null;

	GameObject introSequence;
	public GameObject istantreplaySequence;
	TargetTag displayArea;
	MagneticTrailer magneticTrailer;
	ManeuverTrajectoryRender trajectoryRender;
	GameObject aligningHUD;

	[Space(20)]
	[Tooltip("Se non specificato viene preso il nome dell'aeroporto sotto Intros/")]
	public string CustomIntro = string.Empty;

	[Multiline]
	public string CustomIntroMessage = string.Empty;

	public bool SmokeManagedByUser = true;

	RW_Airport airport;

	List<AircraftBot> others = new List<AircraftBot>();

	/// <summary>
	/// Passed to the figure manager when the maneuvers are loaded; it is used only when
	/// figure.maneuvers is empty.
	/// </summary>
	public static GameObject[] FlyObject;

	/// <summary>
	/// Index into figure.maneuvers of the player's maneuver; every other index becomes a bot in
	/// InitMission.
	/// </summary>
	public static int playAs;

	/// <summary>
	/// The player's maneuver; the trajectory render, the magnetic trailer and the start pose all
	/// read its recorded samples.
	/// </summary>
	public static Maneuver maneuver;

	protected override void Awake()
	{
		// playAsPony picks both the aircraft prefab name and the slot of loaded used for the
		// player. Values below 6 give slot 0, values from 6 to 9 give slot 1, and 10 gives slot 2
		// and leaves the aircraft unchanged. For example, playAsPony 7 sets the aircraft to
		// PANRombettoAs7 and playAsMenu to 1.
		int playAsMenu = 0;

		// freccia
		if (figure.info.playAsPony < 6) {
			playAsMenu = 0;
			Master.SelectedPlayBox.aircraft = string.Format("PANFrecciaAs{0}", figure.info.playAsPony);
		}
		// rombetto
		if (figure.info.playAsPony >= 6 && figure.info.playAsPony <= 9) {
			playAsMenu = 1;
			Master.SelectedPlayBox.aircraft = string.Format("PANRombettoAs{0}", figure.info.playAsPony);
		} else if (figure.info.playAsPony == 10) {
			playAsMenu = 2; // team
		}

		// Maneuvers are loaded only once per figure; when figure.maneuvers is already filled,
		// playAs and maneuver keep their earlier values.
		if (figure.maneuvers == null || figure.maneuvers.Count == 0) {
			PerformanceMap.Start();
			PerformanceMap.Log("Loading...");
			Maneuver[] loaded;
			CustomAerobaticFigureManager.GetInstance().LoadCustomAerobaticFigureManeuvers(figure.info, FlyObject, out loaded);
			// Null entries are dropped, so indices in figure.maneuvers can differ from those in
			// loaded. For that reason playAs is looked up by reference instead of reusing
			// playAsMenu.
			figure.maneuvers = loaded.Where(a=>a!=null).ToList();
			// If loaded[playAsMenu] is null, IndexOf gives -1 and later
			// figure.maneuvers[playAs] lookups throw.
			playAs = figure.maneuvers.IndexOf(loaded[playAsMenu]);
			maneuver = loaded[playAsMenu];
			PerformanceMap.Log("Loaded!");
			PerformanceMap.End();
		}
		randomStartRangeMin = 10000f;
		randomStartRangeMin = 20000f;

		// EQUIP
		if (figure.maneuvers[playAs].recorded[0].gear == eGearState.UP)
			StartCarrello = eGearState.UP;
		else
			StartCarrello = eGearState.DOWN;



		// StartCarrello is set from the player's first recorded gear state; StartRealMission reads
		// it again to choose its start branch.
		base.Awake ();

		RW_Main.Init();
		// The world is centred on the airport whose Ident matches the selected play box.
		airport = RW_Main.Airports.FirstOrDefault(a=>a.Ident == Master.SelectedPlayBox.AirportIdent);
		RW_WorldManager.instance.LoadWorld(airport.Latitude, airport.Longitude);

		// An empty CustomIntro falls back to the airport ident, so the prefab comes from Resources
		// under intros/ followed by the ident.
		if (string.IsNullOrEmpty(CustomIntro)) {
			CustomIntro = Master.SelectedPlayBox.AirportIdent;
		}
		introSequence = Instantiate(Resources.Load ("intros/"+CustomIntro)) as GameObject;
		// The sequencer is given this object and the event name StartMission, so the intro's end
		// starts the mission.
		introSequence.GetComponent<RSequencerManager>().m_EventTarget = gameObject;
		introSequence.GetComponent<RSequencerManager>().m_EventEndName = "StartMission";

		addFreeFlight();
	}

	public override void InitMission ()
	{
		displayArea = null;
		if (displayArea == null) {
			// The display area is the TargetTag named after the airport ident plus _DA, and it
			// anchors the player's start pose.
			displayArea = TargetTag.AllTargetTags.Where(a=>a.Name.Equals(Master.SelectedPlayBox.AirportIdent + "_DA")).FirstOrDefault();
		}
		if (displayArea == null) {
			Debug.LogErrorFormat("THE AIRPORT {0} MUST CONTAIN TargetTag With NAME {0}_DA", Master.SelectedPlayBox.AirportIdent);
		}

		Debug.Log(maneuver.StartPosition);

		// The trajectory render and the rudder render on its first child stay inactive until
		// StartRealMission. The rudder render follows figure.maneuvers[playAs], and both have
		// CutSecondForFade set to -1.
		GameObject rib = Instantiate(Resources.Load("TrajectoryRender") as GameObject);
		rib.SetActive(false);
		rib.transform.localPosition = Vector3.zero;
		rib.transform.localRotation = maneuver.recorded[0].rotation;
		trajectoryRender = rib.GetComponent<ManeuverTrajectoryRender>();
		trajectoryRender.maneuver = maneuver;
		var rudder = rib.transform.GetChild (0).GetComponent<ManeuverRudderTrajectoryRender> ();
		rudder.maneuver = figure.maneuvers [playAs];
		rudder.CutSecondForFade = -1f;
		trajectoryRender.CutSecondForFade = -1f;

		// The trailer is parented to this level and follows the player's maneuver. Its manageSmoke
		// is the inverse of SmokeManagedByUser, which is also given to InGamePoints later, so
		// exactly one of the two manages smoke.
		GameObject mt = new GameObject("MagneticTrailer");
		mt.SetActive(false);
		mt.transform.parent = transform;
		rib.transform.localPosition = Vector3.zero;
		rib.transform.localEulerAngles = Vector3.zero;
		rib.transform.localScale = new Vector3 (1f, 1f, 1f);
		magneticTrailer = mt.AddComponent<MagneticTrailer>();
		magneticTrailer.maneuver = maneuver;
		magneticTrailer.manageSmoke = !SmokeManagedByUser;
		magneticTrailer.cuttingSeconds = Level_AdditiveMode.disablingControlsAnticipation;
		magneticTrailer.LinkHud = Instantiate (Resources.Load ("LinkHud")) as GameObject;
		magneticTrailer.LinkHud.SetActive (false);
		magneticTrailer.LinkHud.transform.localPosition = Vector3.zero;
		magneticTrailer.LinkHud.transform.localEulerAngles = Vector3.zero;
		magneticTrailer.LinkHud.transform.localScale = Vector3.one;

		// Parented to the player's aircraft with a zero local transform, so it moves with it; it
		// is shown from StartRealMission until the mission ends.
		aligningHUD = Instantiate (Resources.Load ("LinkHudAircraft")) as GameObject;
		aligningHUD.SetActive (false);
		aligningHUD.transform.parent = ActiveAircraft.transform;
		aligningHUD.transform.localPosition = Vector3.zero;
		aligningHUD.transform.localEulerAngles = Vector3.zero;
		aligningHUD.transform.localScale = new Vector3 (1f, 1f, 1f);


		// The start pose adds the RibonOffset, rotated by the first sample's rotation, to the
		// sample's position and maps the result from display-area space to world space. The
		// display area's rotation is applied before the sample rotation.
		ActiveAircraft.SetPositionAndSpeed (displayArea.transform.TransformPoint (maneuver.recorded [0].position + maneuver.recorded [0].rotation * ActiveAircraft.RibonOffset), displayArea.transform.rotation * maneuver.recorded[0].rotation, maneuver.recorded [0].speed);
		InputManager.ActiveInputManager.Potenza = maneuver.recorded [0].thottle;
		// overrideSmokeColor[0] colours the main smoke, and each later entry mc colours
		// OtherSmokeSystem[mc-1]. For example, three entries set the main system and the first two
		// other systems. Each entry is cast to int and used as an index into SmokeColors.
		if (maneuver.overrideSmokeColor != null && maneuver.overrideSmokeColor.Length > 0) {
			ActiveAircraft.SmokeSystem.startColor = Maneuver.SmokeColors [(int)maneuver.overrideSmokeColor [0]];
			for (int mc = 1; mc < maneuver.overrideSmokeColor.Length; mc++) {
				ActiveAircraft.OtherSmokeSystem [mc - 1].startColor = Maneuver.SmokeColors [(int)maneuver.overrideSmokeColor [mc]];
			}
		}
		// When the gear is not UP, every SetAnimation under the aircraft is reset to pos 0 and
		// restarted.
		if (maneuver.recorded [0].gear != eGearState.UP) {
			SetAnimation[] animations = ActiveAircraft.GetComponentsInChildren<SetAnimation> ();
			foreach(SetAnimation sa in animations) {
				sa.pos = 0;
				sa.Start ();
			}
		}

		// others
		others = new List<AircraftBot> ();
		// Each maneuver except playAs gets an inactive copy of its FlyObject at its first recorded
		// local pose, named with the figure title plus the index. Its smoke colours and
		// hooksGraphics are taken from the ScriptPilot, then its colliders, Rigidbody and
		// ScriptPilot are destroyed.
		for (int i = 0; i < figure.maneuvers.Count; i++) {
			if (i != playAs) {
				Maneuver actm = figure.maneuvers [i];
				GameObject go = Instantiate (actm.FlyObject);
				go.SetActive (false);
				Debug.Log(actm.StartPosition);
				go.transform.localPosition = actm.recorded [0].position;
				go.transform.localRotation = actm.recorded [0].rotation;
				go.transform.localScale = new Vector3 (1f,1f,1f);
				go.name = figure.info.title + i;
				ScriptPilot sp = go.GetComponent<ScriptPilot> ();
				if (actm.overrideSmokeColor != null && actm.overrideSmokeColor.Length > 0) {
					sp.m_Smoke.startColor = Maneuver.SmokeColors [(int)actm.overrideSmokeColor [0]];
					for (int mc = 1; mc < actm.overrideSmokeColor.Length; mc++) {
						sp.other_Smoke [mc-1].startColor = Maneuver.SmokeColors [(int)actm.overrideSmokeColor [mc]];
					}
				}
				AircraftBot ab = go.AddComponent<AircraftBot> ();
				ab.maneuver = figure.maneuvers [i];
				// Reads the ScriptPilot before the Destroy calls below queue its removal.
				ab.hooksGraphics = go.GetComponent<ScriptPilot>().hooksGraphics;
				others.Add (ab);
				// disable colliders
				Collider[] cls = go.GetComponentsInChildren<Collider>();
				foreach(Collider c in cls) {
					Destroy(c);
				}
				Destroy(go.GetComponent<Rigidbody>());
				Destroy(go.GetComponent<ScriptPilot> ());
			}
		}

		// Activating the intro starts the sequence whose end calls StartMission.
		introSequence.SetActive (true);

		base.InitMission ();

		InGamePoints.instance.manageSmoke = SmokeManagedByUser;

		// With no custom message, the footer shows the localized scenario name and the airport
		// coordinates to two decimals for 20 seconds.
		if (string.IsNullOrEmpty(CustomIntroMessage)) {
			Manager.instance.FooterMessage.DisplayMessage(
				string.Format("{0}\n{1:0.00} {2:0.00}",
					Localization.Get(Master.SelectedPlayBox.ScenarioName.ToUpper()),
					airport.Latitude,
					airport.Longitude)
				, 20f);
		} else {
			Manager.instance.FooterMessage.DisplayMessage(CustomIntroMessage, 20f);
		}


	}

	/// <summary>
	/// Stops point counting and hides the aligning HUD before the base summary, in the same way
	/// TrajectoryEnd does.
	/// </summary>
	public override void ShowGameOverSummary()
	{
		InGamePoints.instance.stopped = true;
		aligningHUD.SetActive (false);
		base.ShowGameOverSummary ();
	}

	/// <summary>
	/// Called by name; after stopping scoring it schedules Win two seconds later through Invoke.
	/// </summary>
	void TrajectoryEnd()
	{
		InGamePoints.instance.stopped = true;
		aligningHUD.SetActive (false);
		Invoke ("Win", 2f);
	}

	/// <summary>
	/// Makes StartMission act only on its first call, even if the intro event and another caller
	/// both trigger it.
	/// </summary>
	bool started = false;
	public override void StartMission ()
	{
		if (!started) {
			started = true;
			introSequence.SetActive (false);
			StartRealMission ();
		}
	}

	/// <summary>
	/// Both branches place the player at the first recorded sample without the display-area
	/// transform. The UP branch sets the throttle to 0.5; the other branch sets it to 0 and applies
	/// the gear state through the input GUI and the aircraft.
	/// </summary>
	public void StartRealMission()
	{
		// Check and reset player aircraft position and speed
		if (StartCarrello == eGearState.UP) {
			StartPotenza = 0.5f;
			InputManager.ActiveInputManager.setPotenza (StartPotenza);
			ActiveAircraft.SetPositionAndSpeed (maneuver.recorded [0].position + maneuver.recorded [0].rotation * ActiveAircraft.RibonOffset, maneuver.recorded [0].rotation , maneuver.recorded [0].speed);
			Debug.LogFormat ("ActiveAircraft position: {0}", maneuver.StartPosition);
		} else {
			StartPotenza = 0f;
			InputManager.ActiveInputManager.InitializeInputGUI ((int)StartCarrello, StartPotenza);
			ActiveAircraft.LandingGearState = StartCarrello;
			ActiveAircraft.UpdateLandingState ();
			ActiveAircraft.SetPositionAndSpeed (maneuver.recorded [0].position + maneuver.recorded [0].rotation * ActiveAircraft.RibonOffset, maneuver.recorded [0].rotation , maneuver.recorded [0].speed);
			Debug.LogFormat ("ActiveAircraft position: {0}", maneuver.StartPosition);
		}

		// Bots, the trajectory render, the trailer and the HUDs created inactive in InitMission
		// become visible only here.
		foreach (AircraftBot ab in others) {
			ab.gameObject.SetActive (true);
		}

		trajectoryRender.gameObject.SetActive (true);
		magneticTrailer.gameObject.SetActive (true);
		magneticTrailer.LinkHud.SetActive (true);
		aligningHUD.SetActive (true);

		base.StartMission ();

		MenuViewInGame miv = MenuMaster.instance.GetView ("InGame") as MenuViewInGame;
		miv.BtnMap.gameObject.SetActive (false);



		Manager.instance.FooterMessage.Stop ();

		// The smoke control is shown only when the player manages smoke.
		ControlPanelManager.instance.Smoke.gameObject.SetActive (SmokeManagedByUser);

		Manager.instance.maneuverText.DisplayMessage(figure.info.title, 6f);
	}


	public override void GameOver (string Message)
	{
		base.GameOver (Message);
	}

	public override void InitIstantReplay(int index)
	{
		if (istantreplaySequence != null) {
			istantreplaySequence.SetActive (true);
		}
		base.InitIstantReplay (index);
	}

	public override void StopReplay ()
	{
		if (istantreplaySequence != null) {
			istantreplaySequence.SetActive (false);
		}
		base.StopReplay ();
	}

	public override void LoadNextLevel ()
	{
		// Finds the play box whose ID equals the current nextID. An Airshow box opens the
		// AirshowComposer menu scene, any other type opens the Briefing3D view, and nothing
		// happens when there is no match.
		PlayBox pb = PlayBox.PlayBoxes.FirstOrDefault(a=>a.ID == Master.SelectedPlayBox.nextID);
		if (pb != null) {
			if (pb.playBoxType == PlayBox.PlayBoxType.Airshow) {
				Master.ActiveMenu = "AirshowComposer";
				Master.SelectedPlayBox = pb;
				MenuMaster.PlaySceneLevel (Master.SceneMenu);
			} else {
				Master.SelectedPlayBox = pb;
				MenuViewBriefingInGame.goToMenu = true;
				MenuMaster.instance.LoadView ("Briefing3D");
			}
		}
	}


	public override void Win()
	{
		// The state check makes Win act at most once and never after a game over. It freezes play,
		// switches to view 0 with an orbiting camera, stops recording, messages and radio, plays
		// music and opens the IstantReplay view.
		if (Master.GameState != eGameState.WIN && Master.GameState != eGameState.GAMEOVER) {
			Master.GameState = eGameState.WIN;
			ActiveAircraft.End();
			CancelInvoke("ComputeStats");
			Master.Paused = true;
			SetGUIEnabled(false);
			// From view 1, the camera group is first placed 10 units above the aircraft along its
			// up axis, using the aircraft's rotation.
			if(currentView == 1)
			{
				CameraGroup.transform.position = ActiveAircraft.transform.position + ActiveAircraft.transform.up*10;
				CameraGroup.transform.rotation = ActiveAircraft.transform.rotation;
			}
			SetView(0);
			CameraGroup.GetComponent<CameraSmooth>().enabled = false;
			CameraGroup.GetComponent<RotateAR2>().enabled = true;
			SetRecording(false);
			InputManager.ActiveInputManager.ResetView(true);
			this.GUIMessage.Stop();
			Gui.GetComponentInChildren<AudioRadio>().Stop();
			MenuMusic.instance.GameMode = true;
			if(CustomAudioClip == null)
			{
				MenuMusic.instance.PlayRandomClips(4);
			} else {
				MenuMusic.instance.PlayClip(CustomAudioClip);
			}
			PlayBox.CheckAchievements();
			MenuMaster.instance.LoadViewImmediate("IstantReplay");
		}
	}

	protected override void LoadWeatherSet (string WeatherSetMode)
	{
		// The random mode replaces the play box weather with a random set before loading; other
		// modes load the stored weather.
		if (WeatherSetMode == "random") {
			Master.SelectedPlayBox.weather = RW_Weather.GetRandom ();
		}
		RW_WeatherSet.instance.LoadWeather(Master.SelectedPlayBox.weather, true);
	}

	protected override void LoadWeatherSet ()
	{
		// With the real weather engine nothing is loaded here.
		if(Master.WeatherEngine != "real")
		{
			LoadWeatherSet(Master.WeatherEngine);
		}
	}

}
