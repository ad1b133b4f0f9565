/*
 * Runs one aerobatic figure at the selected airport. Awake takes the starting gear state from the
 * first recorded sample of the player's maneuver. It also loads the world around the airport and
 * spawns an intro sequence whose end event calls StartMission on this object. InitMission finds
 * the display area and builds the trajectory render, magnetic trailer, both link HUDs and one bot
 * per other maneuver, all inactive, and places the player at the first sample. StartMission runs
 * once, hides the intro and calls StartRealMission, which switches those objects on. TrajectoryEnd
 * stops scoring and calls Win two seconds later, and Win opens the instant replay view.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class Level_PanStandardManeuver1 : Level_StandardManeuver  {
	[Space(20)]
	public bool SmokeManagedByUser;
	///<summary>
	///Se non specificato viene preso il nome dell'aeroporto sotto Intros/
	///</summary>
    [Space(20)]
    [Tooltip("Se non specificato viene preso il nome dell'aeroporto sotto Intros/")]
    public string CustomIntro = string.Empty;
	[Multiline]
	public string CustomIntroMessage = string.Empty;
	/// <summary>
	/// Created in Awake, activated at the end of InitMission and hidden when StartMission runs.
	/// </summary>
	GameObject introSequence;
	public GameObject istantreplaySequence;
	TargetTag displayArea;
	MagneticTrailer magneticTrailer;
	ManeuverTrajectoryRender trajectoryRender;
	GameObject aligningHUD;
	/// <summary>
	/// Holds one bot for each maneuver of the figure except the one at playAs.
	/// </summary>
	List<AircraftBot> others = new List<AircraftBot> ();
	RW_Airport airport;
	/// <summary>
	/// Makes StartMission act only once, whether it comes from the intro's end event or from
	/// elsewhere.
	/// </summary>
	bool started;
	protected override void Awake ()
	{
		randomStartRangeMin = 10000;
		randomStartRangeMin = 20000;
		// Sets the gear state before base.Awake runs, from the first recorded sample of the
		// player's maneuver.
		if(figure.Maneuvers[playAs].recorded[0].gear==eGearState.UP)
		{
			StartCarrello = eGearState.UP;
		} 
		else
		{
			StartCarrello = eGearState.DOWN;
		}
		base.Awake ();
		RW_Main.Init ();
		// Takes the first airport whose Ident equals the play box's AirportIdent.
		airport = RW_Main.Airports.Where (a => a.Ident == Master.SelectedPlayBox.AirportIdent).FirstOrDefault ();
		RW_WorldManager.instance.LoadWorld (airport.Latitude, airport.Longitude);
		// An empty CustomIntro falls back to the airport ident, so the prefab "intros/<ident>" is
		// loaded.
		if (string.IsNullOrEmpty (CustomIntro))
		{
			CustomIntro = Master.SelectedPlayBox.AirportIdent;
		}
		introSequence = (GameObject) Instantiate (Resources.Load ("intros/" + CustomIntro));
		// When the sequence ends it sends the event named StartMission to this object, which
		// starts the flight.
		introSequence.GetComponent<RSequencerManager> ().m_EventTarget = gameObject;
		introSequence.GetComponent<RSequencerManager> ().m_EventEndName = "StartMission";
		addFreeFlight ();
	}

	public override void InitMission ()
	{
		displayArea = null;
		// Figures that need takeoff or landing look for "<ident>_DA_TAKEOFF" first. The plain
		// "<ident>_DA" tag is used if that is absent or the figure does not need it.
		if (figure.needTakeoffLand)
		{
			displayArea = TargetTag.AllTargetTags.Where (a => a.Name.Equals (Master.SelectedPlayBox.AirportIdent + "_DA_TAKEOFF")).FirstOrDefault ();
		}
		if (displayArea == null)
		{
			displayArea = TargetTag.AllTargetTags.Where (a => a.Name.Equals (Master.SelectedPlayBox.AirportIdent + "_DA")).FirstOrDefault ();
		}
		if (displayArea == null)
		{
			Debug.LogErrorFormat ("THE AIRPORT {0} MUST CONTAIN TargetTag With NAME {0}_DA", Master.SelectedPlayBox.AirportIdent);
		}
		// The trajectory, trailer, link HUD and aligning HUD are created inactive with zero local
		// offsets under their parents, and are shown only in StartRealMission.
		GameObject trajectory = (GameObject) Instantiate (Resources.Load ("TrajectoryRender"));
		trajectory.SetActive (false);
				trajectory.transform.parent = displayArea.transform;
				trajectory.transform.localPosition = Vector3.zero;
				trajectory.transform.localEulerAngles = Vector3.zero;
				trajectoryRender = trajectory.GetComponent<ManeuverTrajectoryRender> ();
		trajectoryRender.maneuver = figure.Maneuvers [playAs];
		trajectory.transform.GetChild(0).GetComponent<ManeuverRudderTrajectoryRender>().maneuver = figure.Maneuvers [playAs];
		GameObject track = new GameObject ();
		track.name = "MagneticTrailer";
		track.SetActive (false);
		track.transform.parent = transform;
		track.transform.localPosition = Vector3.zero;
		track.transform.localEulerAngles = Vector3.zero;
		track.transform.localScale= Vector3.one;
		magneticTrailer = track.AddComponent<MagneticTrailer> ();
		magneticTrailer.maneuver = figure.Maneuvers [playAs];
		magneticTrailer.manageSmoke = !SmokeManagedByUser;
		magneticTrailer.LinkHud = (GameObject) Instantiate (Resources.Load ("LinkHud"));
		magneticTrailer.LinkHud.SetActive (false);
		magneticTrailer.LinkHud.transform.parent = displayArea.transform;
		magneticTrailer.LinkHud.transform.localPosition = Vector3.zero;
		magneticTrailer.LinkHud.transform.localEulerAngles = Vector3.zero;
		magneticTrailer.LinkHud.transform.localScale= Vector3.one;
		aligningHUD = (GameObject) Instantiate (Resources.Load ("LinkHudAircraft"));
		aligningHUD.SetActive (false);
		aligningHUD.transform.parent = ActiveAircraft.transform;
		aligningHUD.transform.localPosition = Vector3.zero;
		aligningHUD.transform.localEulerAngles = Vector3.zero;
		aligningHUD.transform.localScale= Vector3.one;
		// The sample position is in display-area space, offset by RibonOffset turned by the sample
		// rotation, then converted to world space. The world rotation is the area's rotation times
		// the sample rotation.
		ActiveAircraft.SetPositionAndSpeed (displayArea.transform.TransformPoint (figure.Maneuvers [playAs].recorded [0].position+
			figure.Maneuvers [playAs].recorded [0].rotation* ActiveAircraft.RibonOffset),
			displayArea.transform.rotation * figure.Maneuvers [playAs].recorded [0].rotation,
			figure.Maneuvers [playAs].recorded [0].speed);
		InputManager.ActiveInputManager.Potenza = figure.Maneuvers [playAs].recorded [0].thottle;
		// The first colour goes to the main smoke system and colour i goes to
		// OtherSmokeSystem[i-1]. For example, three colours set the main system,
		// OtherSmokeSystem[0] and OtherSmokeSystem[1].
		if (figure.Maneuvers [playAs].overrideSmokeColor!=null && figure.Maneuvers [playAs].overrideSmokeColor.Length>0)
		{
			ActiveAircraft.SmokeSystem.startColor = Maneuver.SmokeColors[(int) figure.Maneuvers [playAs].overrideSmokeColor [0]];
			for (int i = 1; i < figure.Maneuvers [playAs].overrideSmokeColor.Length; i++) {
				ActiveAircraft.OtherSmokeSystem[i-1].startColor = Maneuver.SmokeColors[(int) figure.Maneuvers [playAs].overrideSmokeColor[i]];
			}
		}
		// When the first sample has the gear down, every SetAnimation is reset to position 0 and
		// restarted.
		if (figure.Maneuvers [playAs].recorded [0].gear != eGearState.UP) {
			SetAnimation[] anims = ActiveAircraft.GetComponentsInChildren<SetAnimation> ();
			foreach (SetAnimation anim in anims) {
				anim.pos = 0;
				anim.Start ();
			}
		}
		// Each other maneuver gets its FlyObject placed under the display area at its
		// StartPosition and orientation, and smoke colours are indexed as for the player. An
		// AircraftBot is added, then colliders, Rigidbody and ScriptPilot are destroyed so only
		// the bot moves it. hooksGraphics is read before the Destroy calls.
		others = new List<AircraftBot> ();
		for(int i=0;i<figure.Maneuvers.Length;i++)
		{
			if (i != playAs)
			{
				Maneuver m = figure.Maneuvers [i];
				GameObject ph = Instantiate<GameObject> (m.FlyObject);
				ph.SetActive (false);
				ph.transform.parent = displayArea.transform;
				ph.transform.localPosition = m.StartPosition;
				ph.transform.localEulerAngles = m.orientation;
				ph.transform.localScale = Vector3.one;
				ph.name = m.Script.name + i;
				ScriptPilot p = ph.GetComponent<ScriptPilot> ();
				if (m.overrideSmokeColor != null && m.overrideSmokeColor.Length > 0) {
					p.m_Smoke.startColor = Maneuver.SmokeColors [(int)m.overrideSmokeColor [0]];
					for (int j = 1; j < m.overrideSmokeColor.Length; j++) {
						p.other_Smoke [j - 1].startColor = Maneuver.SmokeColors [(int)m.overrideSmokeColor [j]];
					}
				}
				AircraftBot bot = ph.AddComponent<AircraftBot> ();
				bot.maneuver = figure.Maneuvers [i];
				bot.hooksGraphics = ph.GetComponent<ScriptPilot> ().hooksGraphics;
				others.Add (bot);
				Collider[] cs = ph.GetComponentsInChildren<Collider> ();
				foreach (Collider c in cs) {
					Destroy (c);
				}
				Destroy (ph.GetComponent<Rigidbody> ());
				Destroy (ph.GetComponent<ScriptPilot> ());
			}
		}
		introSequence.SetActive (true);
		base.InitMission ();
		InGamePoints.instance.manageSmoke = SmokeManagedByUser;
		// With no custom message, the footer shows the localized scenario name and the airport
		// latitude and longitude to two decimals.
		if(string.IsNullOrEmpty(CustomIntroMessage))
		{
			Manager.instance.FooterMessage.DisplayMessage (string.Format ("{0}\n{1:0.00} {2:0.00}", Localization.Get (Master.SelectedPlayBox.ScenarioName.ToUpper ()), airport.Latitude, airport.Longitude), 20, 1);
		}
		else
		{
			Manager.instance.FooterMessage.DisplayMessage (CustomIntroMessage, 20, 1);
		}
	}
	/// <summary>
	/// Stops scoring and hides the aligning HUD before the base summary is shown.
	/// </summary>
	public override void ShowGameOverSummary ()
	{
		InGamePoints.instance.stopped = true;
		aligningHUD.SetActive (false);
		base.ShowGameOverSummary ();
	}

	/// <summary>
	/// Stops scoring and hides the aligning HUD, then calls Win after two seconds.
	/// </summary>
	void TrajectoryEnd()
	{
		InGamePoints.instance.stopped = true;
		aligningHUD.SetActive (false);
		Invoke ("Win", 2);
	}

	public override void StartMission ()
	{
		if (!started) {
			started = true;
			introSequence.SetActive (false);
			StartRealMission ();
		}
	}
	public  void StartRealMission()
	{
			// Puts the player back at the first sample, as InitMission did, before the trajectory
			// aids and bots are switched on.
			ActiveAircraft.SetPositionAndSpeed (displayArea.transform.TransformPoint (figure.Maneuvers [playAs].recorded [0].position + figure.Maneuvers [playAs].recorded [0].rotation * ActiveAircraft.RibonOffset),
				displayArea.transform.rotation * figure.Maneuvers [playAs].recorded [0].rotation,
				figure.Maneuvers [playAs].recorded [0].speed);
		trajectoryRender.gameObject.SetActive (true);
		magneticTrailer.gameObject.SetActive (true);
		magneticTrailer.LinkHud.SetActive (true);
		aligningHUD.SetActive (true);
		foreach(AircraftBot bot in others)
		{
			bot.gameObject.SetActive (true);
		}
		base.StartMission ();
		MenuViewInGame view = MenuMaster.instance.GetView ("InGame") as MenuViewInGame;
		view.BtnMap.gameObject.SetActive (false);
		Manager.instance.FooterMessage.Stop ();
		// The smoke button is visible only when the player manages smoke.
		ControlPanelManager.instance.Smoke.gameObject.SetActive (SmokeManagedByUser);
		Manager.instance.maneuverText.DisplayMessage (figure.title, 6, 1);
	}
		
	public override void GameOver (string Message)
	{
		base.GameOver (Message);
	}

	/// <summary>
	/// The replay sequence is optional and is toggled only when assigned.
	/// </summary>
	public override void InitIstantReplay (int index)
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
	/// <summary>
	/// Finds the play box whose ID equals the current nextID. An Airshow box reloads the menu scene
	/// on the AirshowComposer menu, any other type opens the Briefing3D view, and a missing box
	/// does nothing.
	/// </summary>
	public override void LoadNextLevel ()
	{
		PlayBox nextPlaybox = PlayBox.PlayBoxes.Where (a => a.ID == Master.SelectedPlayBox.nextID).FirstOrDefault ();
		if (nextPlaybox != null) {
			if (nextPlaybox.playBoxType == PlayBox.PlayBoxType.Airshow)
			{
				Master.ActiveMenu = "AirshowComposer";
				Master.SelectedPlayBox = nextPlaybox;
				MenuMaster.PlaySceneLevel (Master.SceneMenu);
			}
			else
			{
			Master.SelectedPlayBox = nextPlaybox;
			MenuViewBriefingInGame.goToMenu = true;
			MenuMaster.instance.LoadView ("Briefing3D");
			}
		}
	}
	public override void Win ()
	{
		// A level already won or lost ignores further calls, so the delayed call from
		// TrajectoryEnd has no effect after a game over.
		if (Master.GameState == eGameState.WIN || Master.GameState == eGameState.GAMEOVER) {
			return;
		}
		Master.GameState = eGameState.WIN;
		ActiveAircraft.End ();
		CancelInvoke ("ComputeStats");
		Master.Paused = true;
		SetGUIEnabled (false);
		// In view 1 the camera group is moved 10 units above the aircraft along its up axis and
		// aligned with it before view 0 is set.
		if (currentView == 1) {

			CameraGroup.transform.position = ActiveAircraft.transform.position+ActiveAircraft.transform.up*10;
			CameraGroup.transform.rotation = ActiveAircraft.transform.rotation;
		}
		SetView (0);
		CameraGroup.GetComponent<CameraSmooth> ().enabled = false;
		CameraGroup.GetComponent<RotateAR2> ().enabled = true;
		SetRecording (false);
		InputManager.ActiveInputManager.ResetView (true);
		GUIMessage.Stop ();
		Gui.GetComponentInChildren<AudioRadio> ().Stop ();
		MenuMusic.instance.GameMode = true;
		// Without a custom clip, music falls back to PlayRandomClips with 4.
		if (CustomAudioClip == null) {

			MenuMusic.instance.PlayRandomClips (4);
		}else
			MenuMusic.instance.PlayClip (CustomAudioClip);

		PlayBox.CheckAchievements ();
		MenuMaster.instance.LoadViewImmediate ("IstantReplay");

	}
}
