/*
 * Sets up and flies one aerobatic figure of an airshow sequence over an airport display area.
 * InitMission finds the display area tag and builds, inactive, a trajectory renderer, a magnetic
 * trailer with its link HUD, an aircraft HUD and a bot for every maneuver except the player's,
 * then places the player at the first recorded sample. StartRealMission activates those objects
 * and restores the score kept in static fields. TrajectoryEnd advances
 * MenuViewComposeAirshow.figureIndex and schedules Win, which saves the score and opens the
 * instant replay. StopReplay then reloads the scene for the next figure until all included figures
 * are done.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System;

/// <summary>
///  livello di una missione aquila
/// </summary>
public class Level_Airshow : Level_Mission
{
	[Tooltip("Se non specificato viene preso il nome dell'aeroporto sotto Intros/")]
	[Space(20)]
	public string CustomIntro = string.Empty;

	[Space(50)]
	protected AerobaticFigure figure;

	/// <summary>
	/// Index into figure.Maneuvers of the maneuver the player flies; each other maneuver becomes an
	/// AircraftBot.
	/// </summary>
	protected int playAsCollectionIndex;

	protected GameObject introSequence;
	public GameObject istantreplaySequence;

	protected TargetTag displayArea;

	[Space(20)]
	private bool SmokeManagedByUser = true;

	protected MagneticTrailer magneticTrailer;
	protected ManeuverTrajectoryRender trajectoryRender;

	/// <summary>
	/// Bots built in InitMission, kept inactive until StartRealMission turns them on together with
	/// the player's start.
	/// </summary>
	protected List<AircraftBot> others = new List<AircraftBot>();

	protected GameObject aligningHUD;

	protected RW_Airport airport;
	/// <summary>
	/// These score totals are static, so they survive the scene reload in StopReplay; Win writes
	/// them and StartRealMission copies them back into InGamePoints.
	/// </summary>
	protected static int extra;
	protected static float totalAccuracy;
	protected static float timeAccuracy;
	protected static int points = 0;
    /// <summary>
    /// Guards StartMission so StartRealMission runs only once per level instance.
    /// </summary>
    private bool started;

	/// <summary>
	/// inizializza la missione
	/// </summary>
    public
              override void InitMission()
	{
		displayArea = null;
		// Figures needing takeoff and landing prefer the "<ident>_DA_TAKEOFF" tag; otherwise, or
		// if that tag is absent, the "<ident>_DA" tag is used.
		if (figure.needTakeoffLand) {
			displayArea = TargetTag.AllTargetTags.Where (a => a.Name.Equals (Master.SelectedPlayBox.AirportIdent + "_DA_TAKEOFF")).FirstOrDefault ();
		}
		if (displayArea == null) {
			displayArea = TargetTag.AllTargetTags.Where (a => a.Name.Equals (Master.SelectedPlayBox.AirportIdent + "_DA")).FirstOrDefault ();
		}
		if (displayArea == null) {
			Debug.LogErrorFormat ("THE AIRPORT {0} MUST CONTAIN TargetTag With NAME {0}_DA", Master.SelectedPlayBox.AirportIdent);
		}

		// The renderer is parented at the display area origin, so maneuver samples, which are
		// local to the display area, draw in the right place.
		GameObject tempObj   = (GameObject)Instantiate (Resources.Load ("TrajectoryRender"));
		tempObj.SetActive (false);
		tempObj.transform.parent = displayArea.transform;
		tempObj.transform.localPosition = Vector3.zero;
		tempObj.transform.localEulerAngles = Vector3.zero;
		trajectoryRender = tempObj.GetComponent<ManeuverTrajectoryRender> ();
		trajectoryRender.maneuver = figure.Maneuvers [playAsCollectionIndex];

		// Child 0 renders the rudder trajectory and needs the same maneuver as its parent.
		tempObj.transform.GetChild (0).GetComponent<ManeuverRudderTrajectoryRender> ().maneuver = figure.Maneuvers [playAsCollectionIndex];
			

		GameObject trailerObject = new GameObject ();
		trailerObject.name = "MagneticTrailer";
		trailerObject.SetActive (false);
		trailerObject.transform.parent = transform;
		tempObj.transform.localPosition = Vector3.zero;
		tempObj.transform.localEulerAngles = Vector3.zero;
		tempObj.transform.localScale = Vector3.one;
		magneticTrailer = trailerObject.AddComponent<MagneticTrailer> ();
		magneticTrailer.maneuver = figure.Maneuvers [playAsCollectionIndex];
		magneticTrailer.manageSmoke = !SmokeManagedByUser;
		magneticTrailer.LinkHud = (GameObject)Instantiate (Resources.Load ("LinkHud"));
		magneticTrailer.LinkHud.SetActive (false);
		magneticTrailer.LinkHud.transform.parent = displayArea.transform;
		magneticTrailer.LinkHud.transform.localPosition = Vector3.zero;
		magneticTrailer.LinkHud.transform.localEulerAngles = Vector3.zero;
		magneticTrailer.LinkHud.transform.localScale = Vector3.one;

		aligningHUD   = (GameObject)Instantiate (Resources.Load ("LinkHudAircraft"));
		aligningHUD.SetActive (false);
		aligningHUD.transform.parent = ActiveAircraft.transform;
		aligningHUD.transform.localPosition = Vector3.zero;
		aligningHUD.transform.localEulerAngles = Vector3.zero;
		aligningHUD.transform.localScale = Vector3.one;

		//imposto il piano
		Maneuver ac = figure.Maneuvers [playAsCollectionIndex];
		// Start pose: the first sample's position plus RibonOffset rotated by the sample rotation,
		// converted from display area space to world; rotation is the display area rotation times
		// the sample rotation, and speed is the sample speed.
		ActiveAircraft.SetPositionAndSpeed (displayArea.transform.TransformPoint(figure.Maneuvers[playAsCollectionIndex].recorded[0].position + figure.Maneuvers[playAsCollectionIndex].recorded[0].rotation*ActiveAircraft.RibonOffset),displayArea.transform.rotation*figure.Maneuvers[playAsCollectionIndex].recorded[0].rotation,figure.Maneuvers[playAsCollectionIndex].recorded[0].speed);
		// Entry 0 colors the main smoke and entry k colors OtherSmokeSystem[k-1]; e.g. three
		// entries color the main system plus OtherSmokeSystem[0] and [1], each entry indexing
		// Maneuver.SmokeColors.
		if (ac.overrideSmokeColor!=null && ac.overrideSmokeColor.Length>0) {
			ActiveAircraft.SmokeSystem.startColor = Maneuver.SmokeColors [(int)ac.overrideSmokeColor [0]];
			for (int k = 1; k < ac.overrideSmokeColor.Length; k++) {
				ActiveAircraft.OtherSmokeSystem [k-1].startColor = Maneuver.SmokeColors [(int)ac.overrideSmokeColor [k]];
			}
		}

		// Only when the first sample's gear is not UP are the aircraft's SetAnimation components
		// reset to position 0 and restarted.
		if (figure.Maneuvers [playAsCollectionIndex].recorded [0].gear != eGearState.UP) {
			SetAnimation[] list = ActiveAircraft.GetComponentsInChildren<SetAnimation> ();
			foreach (var anim in list) {
				anim.pos = 0;
				anim.Start ();
			}
		}
		others = new List<AircraftBot> ();
		// Each bot is a FlyObject instance placed at its maneuver's local StartPosition and
		// orientation and named after its script plus its index, e.g. index 2 gives name+"2".
		for (int k = 0; k < figure.Maneuvers.Length; k++) {
			if (k!=playAsCollectionIndex) {
				ac = figure.Maneuvers [k];
				GameObject botObject = Instantiate (ac.FlyObject);
				botObject.SetActive (false);
				botObject.transform.parent = displayArea.transform;
				botObject.transform.localPosition = ac.StartPosition;
				botObject.transform.localEulerAngles = ac.orientation;
				botObject.transform.localScale = Vector3.one;
				botObject.name = ac.Script.name + k.ToString ();
				AircraftBot bot = botObject.AddComponent<AircraftBot> ();
				bot.maneuver = figure.Maneuvers [k];
				// hooksGraphics and the smoke systems are read from ScriptPilot before it is
				// destroyed below.
				bot.hooksGraphics = botObject.GetComponent<ScriptPilot> ().hooksGraphics;
				others.Add (bot);
					
				// Colliders, Rigidbody and ScriptPilot are removed so the bot carries no physics
				// or pilot script and only AircraftBot moves it.
				Collider[] list = botObject.GetComponentsInChildren<Collider> ();
				foreach (var collider in list) {
					Destroy (collider);
				}
				ScriptPilot sp = botObject.GetComponent<ScriptPilot> ();
				if (ac.overrideSmokeColor!=null && ac.overrideSmokeColor.Length>0) {
					sp.m_Smoke.startColor = Maneuver.SmokeColors [(int)ac.overrideSmokeColor [0]];
					for (int j = 1; j < ac.overrideSmokeColor.Length; j++) {
						sp.other_Smoke [j-1].startColor = Maneuver.SmokeColors [(int)ac.overrideSmokeColor [j]];
					}
				}
				Destroy (botObject.GetComponent<Rigidbody> ());
				Destroy (botObject.GetComponent<ScriptPilot> ());
			}
		}
		base.InitMission ();
		InGamePoints.instance.manageSmoke = SmokeManagedByUser;
		// Only the first figure of the sequence shows the intro and a footer with the scenario
		// name and the airport latitude and longitude to two decimals; later figures start at
		// once.
		if(MenuViewComposeAirshow.figureIndex == 0)
		{
			introSequence.SetActive (true);
			Manager.instance.FooterMessage.DisplayMessage (string.Format("{0}\n{1:0.00} {2:0.00}", Localization.Get(Master.SelectedPlayBox.ScenarioName.ToUpper()), airport.Latitude, airport.Longitude), 20, 1f);
		}
		else
			StartMission();
	}

	/// <summary>
	/// Mostra all'utente l'intestazione iniziale e mette in attesa l'utente che prema un pulsante per far partire la missione.
	/// </summary>
    public override void ShowStart()
	{
		base.ShowStart ();
	}

    /// <summary>
    /// Scoring is stopped and the aircraft HUD hidden before the base summary runs.
    /// </summary>
    public override void ShowGameOverSummary() {
        InGamePoints.instance.stopped = true;
        aligningHUD.SetActive(false);
        base.ShowGameOverSummary();
    }
	private void TrajectoryEnd()
	{
		// figureIndex is incremented first, so the test checks for a next figure; e.g. with 3
		// included figures, finishing index 2 makes it 3, which is not below 3, so Win waits 2 s
		// instead of 0.5 s.
		MenuViewComposeAirshow.figureIndex++;

		if(MenuViewComposeAirshow.figureIndex < MenuViewComposeAirshow.includedFigures.Count)
		{
			InGamePoints.instance.stopped = true;
			aligningHUD.SetActive(false);
			Invoke ("Win", 0.5f);
		}
		else
		{
			InGamePoints.instance.stopped = true;
			aligningHUD.SetActive (false);
			Invoke ("Win", 2.0f);
		}
	}

	/// <summary>
	/// determina la condizione di vittoria della missione
	/// </summary>
    public
              override void Win()
	{
		// Win acts once: once the state is WIN or GAMEOVER, further calls do nothing.
		if (Master.GameState != eGameState.WIN && Master.GameState != eGameState.GAMEOVER) {
		

			// The totals are copied into the static fields so the next figure, after the scene
			// reload, continues from them.
			points = InGamePoints.instance.points;
			extra = InGamePoints.instance.extra;
			totalAccuracy=InGamePoints.instance.totalAccuracy;
			timeAccuracy = InGamePoints.instance.timeAccuracy;
			Debug.LogFormat ("Save points:{0} extra:{1}",points,extra);
			Master.GameState = eGameState.WIN;

			ActiveAircraft.End();
			CancelInvoke("ComputeStats");

			Master.Paused = true;

			SetGUIEnabled(false);
			// From view 1 the camera group is first moved 10 units along the aircraft's up axis
			// and aligned to it, then view 0 is set with RotateAR2 in place of CameraSmooth.
			if (currentView == 1) {
				CameraGroup.transform.position = ActiveAircraft.transform.position + ActiveAircraft.transform.up *10;
				CameraGroup.transform.rotation = ActiveAircraft.transform.rotation;
			} 
			SetView(0);
			CameraGroup.GetComponent<CameraSmooth>().enabled = false;
			CameraGroup.GetComponent<RotateAR2>().enabled = true;

			SetRecording(false);
			InputManager.ActiveInputManager.ResetView(true);
			GUIMessage.Stop();
			
			Gui.GetComponentInChildren<AudioRadio>().Stop();

			MenuMusic.instance.GameMode = true;
			MenuMusic.instance.PlayRandomClips(4);

			PlayBox.CheckAchievements ();

			MenuMaster.instance.LoadViewImmediate ("IstantReplay");
		}
	}
	
	public override void StartMission()
	{
		if (!started) {
			started = true;
			introSequence.SetActive (false);
			StartRealMission ();
		}
	}
	/// <summary>
	/// Metodo richiamato quando l'utente dà il go per iniziare la missione
	/// </summary>
	public void StartRealMission()
	{
		// The aircraft is put back on the start pose, since it may have moved while the intro was
		// shown.
		ActiveAircraft.SetPositionAndSpeed (displayArea.transform.TransformPoint(figure.Maneuvers[playAsCollectionIndex].recorded[0].position + figure.Maneuvers[playAsCollectionIndex].recorded[0].rotation*ActiveAircraft.RibonOffset),displayArea.transform.rotation*figure.Maneuvers[playAsCollectionIndex].recorded[0].rotation,figure.Maneuvers[playAsCollectionIndex].recorded[0].speed);

		
		trajectoryRender.gameObject.SetActive (true);
		magneticTrailer.gameObject.SetActive (true);
		magneticTrailer.LinkHud.SetActive (true);
		aligningHUD.SetActive (true);


		foreach (var item in others) {
			item.gameObject.SetActive (true);
		}


        base.StartMission();
        MenuViewInGame g = MenuMaster.instance.GetView("InGame") as MenuViewInGame;
        g.BtnMap.gameObject.SetActive(false);
		Manager.instance.FooterMessage.Stop ();


		// Restores the totals saved by the previous figure's Win, so the score accumulates across
		// the figures of the show.
		Debug.LogFormat ("Restart from points:{0} extra:{1}",points,extra);
		InGamePoints.instance.points = points;
		InGamePoints.instance.extra = extra;
		InGamePoints.instance.totalAccuracy = totalAccuracy;
		InGamePoints.instance.timeAccuracy = timeAccuracy;
		Manager.instance.maneuverText.DisplayMessage (figure.title, 6, 1);
	}

	private void smokeOn()
	{
		ActiveAircraft.Smoke = true;
	}

	public override void GameOver(string Message)
	{
		base.GameOver(Message);
	}

	public override void InitIstantReplay(int index)
	{
		if (istantreplaySequence != null) {
			istantreplaySequence.SetActive (true);
		}
		base.InitIstantReplay (index);
	}

	public override void StopReplay()
	{
		if (istantreplaySequence != null) {
			istantreplaySequence.SetActive (false);
		}
		// Once figureIndex equals the number of included figures the base replay stop runs;
		// otherwise the active scene is reloaded to build the next figure afresh, with the score
		// carried in the static fields.
		if (MenuViewComposeAirshow.includedFigures.Count == MenuViewComposeAirshow.figureIndex) {
			base.StopReplay();
		}
		else
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			return;
		}
	}

   
}
