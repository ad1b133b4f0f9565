using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The level being flown: spawns the play box's aircraft, runs its steps in order, and ends in a
/// win or a game over. The level scene holds the shared in-game objects (Gui with its Controls,
/// the CameraGroup with the MainCamera, the in-game menu) that the level looks up by name.
/// </summary>
public class Level : MonoBehaviour
{
	public static Level ActiveLevel;

	public Aircraft ActiveAircraft;
	public GameObject Cockpit;
	public GameObject Shadow;
	public GameObject Gui;
	public GameObject Controls;
	public GameObject CameraGroup;
	public GameObject MainCamera;
	public GameObject InnerCockpitCamera;
	public GameObject CockpitCamera;
	public Carrier ActiveCarrier;
	public List<AircraftCamera> additionalCameras = new List<AircraftCamera>();
	public Dictionary<string, SingleControlManager> SingleControls = new Dictionary<string, SingleControlManager>();
	public List<GameObject> ReplayObjectList = new List<GameObject>();

	public string WinViewName = "Win";
	public float StartSpeed;
	public eGearState StartCarrello = eGearState.DOWN;
	public float StartPotenza;
	// Lowest distance of a random start from its reference.
	public float randomStartRangeMin = 5000;
	public float windDirection;
	public GUIMessage GUIMessage;
	// The music played at the win instead of the random clips.
	public AudioClip CustomAudioClip;

	public List<LevelStep> Steps = new List<LevelStep>();
	// The level's timed help hints, shown from the mission's start.
	protected BriefingHelp[] briefings = new BriefingHelp[0];
	public AircraftItem AircraftItem;
	// The intro script played as the level's first step, when the level has one.
	public TextAsset cinemaIntro;
	int currentStepIndex = -1;

	// 0 is the external view, 1 the cockpit.
	public int currentView;
	public float Score;
	public float LevelTime;
	public float LevelAvailableTime;

	Transform challengerReference;
	ChallengerRelativePosition challengerPosition;
	float shakeUntil;

	public virtual string AircraftModel
	{
		get { return Master.SelectedPlayBox.aircraft; }
	}

	public LevelStep CurrentStep
	{
		get { return currentStepIndex >= 0 && currentStepIndex < Steps.Count ? Steps[currentStepIndex] : null; }
	}

	public bool IsShacking
	{
		get { return Time.time < shakeUntil; }
	}

	/// <summary>The named descendant of root, or null.</summary>
	public static GameObject FindGO(GameObject root, string name)
	{
		if (root == null)
			return null;
		Transform found = root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);
		return found != null ? found.gameObject : null;
	}

	protected virtual void Awake()
	{
		ActiveLevel = this;
		Master.GameState = eGameState.PLAYING;
		Master.Paused = false;
		Master.Replay = false;
		Time.timeScale = 1;

		if (Gui == null)
			Gui = GameObject.Find("Gui");
		if (Controls == null)
			Controls = FindGO(Gui, "Controls");
		// The input manager sits on the gear switch, which some missions hide before it wakes.
		if (Controls != null)
			InputManager.ActiveInputManager = Controls.GetComponentInChildren<InputManager>(true);
		if (CameraGroup == null)
			CameraGroup = GameObject.Find("CameraGroup");
		if (MainCamera == null)
			MainCamera = FindGO(CameraGroup, "MainCamera");
		if (GUIMessage == null && Manager.instance != null)
			GUIMessage = Manager.instance.FooterMessage;

		GameObject go = (GameObject)Instantiate(Resources.Load(string.Format("Aircrafts/{0}/Aircraft", AircraftModel)));
		ActiveAircraft = go.GetComponent<Aircraft>();
		Object cockpit = Resources.Load(string.Format("Aircrafts/{0}/Cockpit", AircraftModel));
		if (cockpit != null)
		{
			Cockpit = (GameObject)Instantiate(cockpit);
			if (Gui != null)
				Cockpit.transform.parent = Gui.transform;
			GameObject refuel = FindGO(Cockpit, "Refuel");
			if (refuel != null)
				ActiveAircraft.goRefuels.Add(refuel);
			Cockpit.SetActive(false);
		}
		Object shadow = Resources.Load(string.Format("Aircrafts/{0}/Shadow", AircraftModel));
		if (shadow != null)
			Shadow = (GameObject)Instantiate(shadow);
		CockpitCamera = FindGO(go, "CockpitCamera");
		if (ActiveCarrier == null)
			ActiveCarrier = FindObjectOfType<Carrier>();
		if (ActiveCarrier != null)
			ActiveAircraft.SetActiveCarrier(ActiveCarrier.gameObject);
		InnerCockpitCamera = GameObject.Find("innercockpitcamera");
		additionalCameras.AddRange(ActiveAircraft.GetComponentsInChildren<AircraftCamera>());
		CameraSmooth chase = CameraGroup.GetComponentInChildren<CameraSmooth>();
		chase.Target = ActiveAircraft.transform;
		chase.distance = ActiveAircraft.CameraDistance;
		chase.height = ActiveAircraft.CameraHeight;

		InstantiateControls();
		LoadWeatherSet();
	}

	protected virtual void Start()
	{
		if (cinemaIntro != null)
			Steps.Insert(0, new LevelStep_CinemaIntro(cinemaIntro.text));
		InitMission();
		ShowStart();
	}

	/// <summary>Registers every on-screen control under its name.</summary>
	protected virtual void InstantiateControls()
	{
		if (Controls == null)
			return;
		foreach (SingleControlManager control in Controls.GetComponentsInChildren<SingleControlManager>(true))
			SingleControls[control.name] = control;
	}

	protected virtual void LoadWeatherSet()
	{
		if (Master.WeatherEngine != "real")
			LoadWeatherSet(Master.WeatherEngine);
	}

	protected virtual void LoadWeatherSet(string WeatherSetMode)
	{
		if (WeatherSetMode == "random")
			Master.SelectedPlayBox.weather = RW_Weather.GetRandom();
		RW_WeatherSet.instance.LoadWeather(Master.SelectedPlayBox.weather, true);
		windDirection = Master.SelectedPlayBox.weather.WindDirection;
		ActiveAircraft.wind = new Vector3(Mathf.Sin(windDirection * Mathf.Deg2Rad) * Master.SelectedPlayBox.weather.Wind, 0,
			Mathf.Cos(windDirection * Mathf.Deg2Rad) * Master.SelectedPlayBox.weather.Wind);
	}

	/// <summary>
	/// Places the aircraft: relative to the challenger reference when one is set, else at the
	/// level's PlayerStart at StartSpeed, else at the take-off point of the first step's target,
	/// else where it stands at StartSpeed.
	/// </summary>
	public virtual void InitMission()
	{
		Master.GameState = eGameState.PLAYING;
		GameObject firstTarget = Steps.Select(s => s.FindTarget()).FirstOrDefault(t => t != null);
		GameObject takeoff = FindGO(firstTarget, "TakeoffTag");
		GameObject playerStart = FindGO(gameObject, "PlayerStart");
		if (challengerReference != null)
		{
			ChallengerRelativePosition p = challengerPosition;
			Vector3 position = challengerReference.position + Quaternion.Euler(0, challengerReference.eulerAngles.y + p.positionAngle, 0) * Vector3.forward * p.distance;
			position.y = challengerReference.position.y + p.altitude;
			Vector3 toReference = challengerReference.position - position;
			toReference.y = 0;
			Quaternion rotation = Quaternion.Euler(0, Quaternion.LookRotation(toReference).eulerAngles.y + p.directionAngle, 0);
			float speed = p.startFling ? Mathf.Max(StartSpeed, ActiveAircraft.StallSpeed * 1.5f) : StartSpeed;
			ActiveAircraft.SetPositionAndSpeed(position, rotation, speed);
			StartCarrello = p.startFling ? eGearState.UP : StartCarrello;
		}
		else if (playerStart != null)
		{
			Transform start = playerStart.transform;
			ActiveAircraft.SetPositionAndSpeed(start.position, start.rotation, StartSpeed);
		}
		else if (takeoff != null)
		{
			ActiveAircraft.SetPositionAndSpeed(takeoff.transform.position, Quaternion.Euler(0, takeoff.transform.eulerAngles.y, 0), 0);
			StartCarrello = eGearState.DOWN;
		}
		else
			ActiveAircraft.SetPositionAndSpeed(ActiveAircraft.transform.position, ActiveAircraft.transform.rotation, StartSpeed);

		ActiveAircraft.LandingGearState = StartCarrello;
		ActiveAircraft.UpdateLandingState();
		InputManager.ActiveInputManager.InitializeInputGUI((int)StartCarrello, StartPotenza);
		SetRecording(true);
		InvokeRepeating("ComputeStats", 1f, 1f);
	}

	/// <summary>
	/// Opens the game intro, whose button starts the mission, unless the mission has begun or
	/// InitMission opened a view that starts it (the additive level's role view); a level scene
	/// without a game intro starts it at once.
	/// </summary>
	public virtual void ShowStart()
	{
		if (CurrentStep != null || MenuMaster.instance.CurrentView != null)
			return;
		if (MenuMaster.instance.GetView("GameIntro") != null)
			MenuMaster.instance.LoadView("GameIntro");
		else
			StartMission();
	}

	/// <summary>Starts the first step.</summary>
	public virtual void StartMission()
	{
		Master.GameState = eGameState.PLAYING;
		if (MenuMaster.instance.GetView("InGame") != null)
			MenuMaster.instance.LoadView("InGame");
		if (currentStepIndex < 0)
		{
			NextStep();
			StartCoroutine(ShowBriefings());
		}
	}

	System.Collections.IEnumerator ShowBriefings()
	{
		float start = Time.time;
		foreach (BriefingHelp help in briefings.OrderBy(b => b.time).ToArray())
		{
			yield return new WaitForSeconds(Mathf.Max(0, start + help.time - Time.time));
			if (Master.GameState == eGameState.PLAYING)
				ViewBriefingHelp(help);
		}
	}

	public void ViewBriefingHelp(BriefingHelp help)
	{
		if (Manager.instance != null && Manager.instance.BriefingHelp != null)
			Manager.instance.BriefingHelp.Show(help);
	}

	void NextStep()
	{
		currentStepIndex++;
		if (CurrentStep != null)
			CurrentStep.Init();
		else if (Steps.Count > 0)
			Win();
	}

	protected virtual void FixedUpdate()
	{
		if (Master.GameState != eGameState.PLAYING || Master.Replay)
			return;
		LevelTime += Time.deltaTime;
		if (CurrentStep != null)
		{
			CurrentStep.Update();
			if (CurrentStep.Accomplished)
				NextStep();
		}
		if (LevelAvailableTime > 0 && LevelTime > LevelAvailableTime && Master.GameState == eGameState.PLAYING)
			GameOver(Localization.Get("msg_timeover"));
	}

	// Samples the flight once a second while playing.
	void ComputeStats()
	{
		if (Master.GameState == eGameState.PLAYING && ActiveAircraft.Velocita > ActiveAircraft.StallSpeed)
		{
			Score += 1;
			GUI_Score_Label label = Gui.GetComponentInChildren<GUI_Score_Label>();
			if (label != null)
				label.UpdateScore();
		}
	}

	public virtual void Win()
	{
		if (Master.GameState != eGameState.PLAYING)
			return;
		Master.GameState = eGameState.WIN;
		ActiveAircraft.End();
		CancelInvoke("ComputeStats");
		SetGUIEnabled(false);
		SetView(0);
		// The camera leaves the chase and orbits the aircraft.
		CameraGroup.GetComponent<CameraSmooth>().enabled = false;
		CameraGroup.GetComponent<RotateAR2>().enabled = true;
		SetRecording(false);
		InputManager.ActiveInputManager.ResetView(true);
		if (GUIMessage != null)
			GUIMessage.Stop();
		MenuMaster.instance.LoadViewImmediate(WinViewName);
	}

	public virtual void GameOver(string Message)
	{
		if (Master.GameState != eGameState.PLAYING)
			return;
		Master.GameState = eGameState.GAMEOVER;
		CancelInvoke("ComputeStats");
		SetRecording(false);
		if (GUIMessage != null)
			GUIMessage.DisplayMessage(Message, 3);
		Invoke("ShowGameOverSummary", 3);
	}

	public virtual void ShowGameOverSummary()
	{
		SetGUIEnabled(false);
		MenuMaster.instance.LoadViewImmediate("End");
	}

	/// <summary>Plays the selected play box again, or the next one where a subclass chooses it.</summary>
	public virtual void LoadNextLevel()
	{
		MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
	}

	// The GUI's panel is hidden or shown; the Gui object stays active, so the radio under it can
	// still be reached and stopped.
	public void SetGUIEnabled(bool enabled)
	{
		if (Gui != null)
			Gui.GetComponent<UIPanel>().alpha = enabled ? 1 : 0;
	}

	/// <summary>0 the chase camera, 1 the cockpit, 2 on the aircraft's own camera mounts.</summary>
	public void SetView(int view)
	{
		currentView = view;
		if (Cockpit != null)
			Cockpit.SetActive(view == 1);
		// The chase view rides the camera group; the cockpit view sits at the aircraft's cockpit camera.
		Transform mount = view == 1 && CockpitCamera != null ? CockpitCamera.transform : CameraGroup.transform;
		if (view >= 2 && view - 2 < additionalCameras.Count)
			additionalCameras[view - 2].Init();
		else if (MainCamera.transform.parent != mount)
		{
			MainCamera.transform.parent = mount;
			MainCamera.transform.localPosition = Vector3.zero;
			MainCamera.transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>Replays are recorded by Level_Replay; a plain level keeps nothing.</summary>
	public virtual void SetRecording(bool recording)
	{
	}

	// The frame the instant replay starts from.
	public int InstantReplayStartFrom { get; protected set; }

	public virtual void InitReplay(int index)
	{
	}

	public virtual void InitIstantReplay(int index)
	{
	}

	public virtual void StartReplay()
	{
	}

	public virtual void StopReplay()
	{
	}

	public virtual void PlayPauseReplay()
	{
	}

	public virtual void NextReplayCamera()
	{
	}

	/// <summary>Ends the steps with a free-flight step that never completes.</summary>
	public void addFreeFlight()
	{
		LevelStep_FreeFlight free = new LevelStep_FreeFlight();
		free.MessageBriefing = Localization.Get("msg_freeflight");
		free.Message = TextMessageEntity.CreateLocalized("msg_freeflight", TextMessageEntity.Expression.Normal1);
		Steps.Add(free);
	}

	/// <summary>The aircraft starts relative to reference, as InitMission places it.</summary>
	public void setChallengerPosition(Transform reference, ChallengerRelativePosition position)
	{
		challengerReference = reference;
		challengerPosition = position;
	}

	public void Shake()
	{
		shakeUntil = Time.time + 0.5f;
	}
}
