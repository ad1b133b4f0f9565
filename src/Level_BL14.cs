/*
 * Runs a mission in which the player flies one recorded part of an aerobatic figure while bots fly
 * the figure's other parts. Awake takes the starting gear state from the chosen part's first
 * recorded sample, loads the world at the selected airport and spawns an intro sequence whose end
 * event sends StartMission to this object. InitMission creates the trajectory display, the
 * trailer, its HUDs and the bots inactive, places the aircraft on the first sample and turns the
 * intro on. StartMission, guarded by started, hides the intro and activates everything. Win ends
 * the run once and opens the replay view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Level_BL14 : Level_Mission
{
    [Space(50)]
    public AerobaticFigure figure;

    /// <summary>
    /// Must be a valid index into figure.Maneuvers whose maneuver has at least one recorded sample,
    /// because Awake and InitMission read recorded[0].
    /// </summary>
    public int playAs;

    /// <summary>
    /// When left empty, Awake replaces it with the selected airport's ident, so the intro prefab is
    /// loaded from Resources at intros/ plus that ident.
    /// </summary>
    [TooltipAttribute("Se non specificato viene preso il nome dell'aeroporto sotto Intros/"), Space(20)]
    public string CustomIntro = string.Empty;
    [Space(20)]
    public bool SmokeManagedByUser = false;

    GameObject introSequence;
    /// <summary>
    /// Optional; replay start and stop toggle it only when it is assigned.
    /// </summary>
    public GameObject istantreplaySequence;

    /// <summary>
    /// Airport reference frame: recorded positions and rotations are local to it, and the
    /// trajectory, link HUD and bots are parented under it.
    /// </summary>
    TargetTag displayArea; 
    MagneticTrailer magneticTrailer;
    ManeuverTrajectoryRender trajectoryRender;
    GameObject aligningHUD;
    /// <summary>
    /// Makes StartMission run its body only the first time it is called.
    /// </summary>
    bool started;

    List<AircraftBot> others = new List<AircraftBot>();

    protected override void Awake()
    {
        // Setting start position

        randomStartRangeMin = 10000;
        randomStartRangeMin = 20000;
        // The gear state is chosen before base.Awake is called; any first-sample state other than
        // UP starts with the gear down.
        if (figure.Maneuvers[playAs].recorded[0].gear == eGearState.UP)
            StartCarrello = eGearState.UP;
        else
            StartCarrello = eGearState.DOWN;

        base.Awake();

        RW_Main.Init();

        // The airport is matched by the play box's ident, and the world is then loaded at its
        // latitude and longitude.
        RW_Airport airport = RW_Main.Airports.FirstOrDefault(a => a.Ident == Master.SelectedPlayBox.AirportIdent);

        RW_WorldManager.instance.LoadWorld(airport.Latitude, airport.Longitude);

        if (string.IsNullOrEmpty(CustomIntro))
            CustomIntro = Master.SelectedPlayBox.AirportIdent;

        introSequence = (GameObject)Instantiate(Resources.Load("intros/" + CustomIntro));
        // The sequencer is told to fire StartMission on this object when the intro ends.
        introSequence.GetComponent<RSequencerManager>().m_EventTarget = gameObject;
        introSequence.GetComponent<RSequencerManager>().m_EventEndName = "StartMission";

        addFreeFlight();
    }

    public override void InitMission()
    {
        // Generate airport TargetTag
        displayArea = TargetTag.AllTargetTags.Where(a => a.Name.Equals(Master.SelectedPlayBox.AirportIdent)).FirstOrDefault();
        if (displayArea == null)
        {
            Debug.LogErrorFormat("THE AIRPORT {0} MUST CONTAIN TargetTag With NAME {0}_DA", Master.SelectedPlayBox.AirportIdent);
        }

        // Adding trajectory display
        var trajectoryObject = (GameObject)Instantiate(Resources.Load("TrajectoryRender"));
        // Created inactive; StartRealMission activates it once the intro ends.
        trajectoryObject.SetActive(false);
        trajectoryObject.transform.parent = displayArea.transform;
        trajectoryObject.transform.localPosition = Vector3.zero;
        trajectoryObject.transform.localEulerAngles = Vector3.zero;
        trajectoryRender = trajectoryObject.GetComponent<ManeuverTrajectoryRender>();
        trajectoryRender.maneuver = figure.Maneuvers[playAs];
        // The first child carries a separate rudder render that needs the same maneuver.
        trajectoryObject.transform.GetChild(0).GetComponent<ManeuverRudderTrajectoryRender>().maneuver = figure.Maneuvers[playAs];

        // Adding Magnetic Trailer
        var trailerObject = new GameObject();
        trailerObject.name = "MagneticTrailer";
        trailerObject.SetActive(false);
        trailerObject.transform.parent = transform;
        // These reset trajectoryObject a second time, not trailerObject; trailerObject keeps the default transform it
        // received under this object.
        trajectoryObject.transform.localPosition = Vector3.zero;
        trajectoryObject.transform.localEulerAngles = Vector3.zero;
        trajectoryObject.transform.localScale = Vector3.one;
        magneticTrailer = trailerObject.AddComponent<MagneticTrailer>();
        magneticTrailer.maneuver = figure.Maneuvers[playAs];
        magneticTrailer.manageSmoke = !SmokeManagedByUser;
        // The link HUD is parented under the display area, not under the trailer, so
        // StartRealMission activates it on its own.
        magneticTrailer.LinkHud = (GameObject)Instantiate(Resources.Load("LinkHud"));
        magneticTrailer.LinkHud.SetActive(false);
        magneticTrailer.LinkHud.transform.parent = displayArea.transform;
        magneticTrailer.LinkHud.transform.localPosition = Vector3.zero;
        magneticTrailer.LinkHud.transform.localEulerAngles = Vector3.zero;
        magneticTrailer.LinkHud.transform.localScale = Vector3.one;

        // Adding Aligning Spheres
        aligningHUD = (GameObject)Instantiate(Resources.Load("LinkHudAircraft"));
        aligningHUD.SetActive(false);
        // Parented at zero offset to the player's aircraft; it is hidden again by TrajectoryEnd
        // and ShowGameOverSummary.
        aligningHUD.transform.parent = ActiveAircraft.transform;
        aligningHUD.transform.localPosition = Vector3.zero;
        aligningHUD.transform.localEulerAngles = Vector3.zero;
        aligningHUD.transform.localScale = Vector3.one;


        // Setting plane position and orientation
        ActiveAircraft.SetPositionAndSpeed(displayArea.transform.TransformPoint(figure.Maneuvers[playAs].recorded[0].position), 
            displayArea.transform.rotation * figure.Maneuvers[playAs].recorded[0].rotation, figure.Maneuvers[playAs].recorded[0].speed);
        // With the position and rotation set above, the first sample's throttle completes the
        // aircraft's starting state; the position is converted from display-area space with
        // TransformPoint, and the rotation is composed with the area's rotation.
        InputManager.ActiveInputManager.Potenza = figure.Maneuvers[playAs].recorded[0].thottle;
        
        // When the gear starts down, every SetAnimation under the aircraft is reset to pos 0 and
        // started again.
        if (figure.Maneuvers[playAs].recorded[0].gear != eGearState.UP)
        {
            var animations = ActiveAircraft.GetComponentsInChildren<SetAnimation>();
            foreach (SetAnimation animation in animations)
            {
                animation.pos = 0;
                animation.Start();
            }
        }

        // Adding other performers
        others = new List<AircraftBot>();
        // One bot for each maneuver except playAs; for example, with three maneuvers and playAs 1,
        // bots are made for indexes 0 and 2 and named from the script name plus the index.
        for (int i = 0; i < figure.Maneuvers.Length; i++)
        {
            if (i != playAs)
            {
                var other = figure.Maneuvers[i];
                var botObject = GameObject.Instantiate(other.FlyObject);
                botObject.SetActive(false);
                botObject.transform.parent = displayArea.transform;
                botObject.transform.localPosition = other.StartPosition;
                botObject.transform.localEulerAngles = other.orientation;
                botObject.transform.localScale = Vector3.one;
                botObject.name = other.Script.name + i.ToString();

                var bot = botObject.AddComponent<AircraftBot>();

                bot.maneuver = figure.Maneuvers[i];

                // hooksGraphics is copied before ScriptPilot is destroyed below.
                bot.hooksGraphics = botObject.GetComponent<ScriptPilot>().hooksGraphics;

                others.Add(bot);

                // Colliders, the Rigidbody and ScriptPilot are removed, leaving the bot without
                // physics or its pilot script.
                Collider[] cols = botObject.GetComponentsInChildren<Collider>();

                foreach (Collider col in cols)
                {
                    Destroy(col);
                }

                Destroy(botObject.GetComponent<Rigidbody>());
                Destroy(botObject.GetComponent<ScriptPilot>());
            }
        }
        // Activated only after every mission object exists, because its end event leads to
        // StartMission, which activates them.
        introSequence.SetActive(true);
        base.InitMission();
        InGamePoints.instance.manageSmoke = SmokeManagedByUser;
        Manager.instance.FooterMessage.DisplayMessage("Imperial County, California\nNaval Air Facility El Centro\nIATA: NJK, ICAO: KNJK, FAA LID: NJK\nCoordinate 32°49′45″N 115°40′18″W",
            20, 1);
    }

    public override void ShowGameOverSummary()
    {
        // Stops scoring and hides the aircraft-mounted HUD before the base summary is shown.
        InGamePoints.instance.stopped = true;
        aligningHUD.SetActive(false);
        
        base.ShowGameOverSummary();
    }

    /// <summary>
    /// Stops scoring and hides the aligning HUD, then calls Win by name after a two second delay.
    /// </summary>
    void TrajectoryEnd()
    {
        InGamePoints.instance.stopped = true;
        aligningHUD.SetActive(false);
        Invoke("Win", 2);
    }

    public override void StartMission()
    {
        if (!started)
        {
            started = true;
            introSequence.SetActive(false);
            StartRealMission();
        }
    }
    
    public void StartRealMission()
    {
        // Puts the aircraft back on the first recorded sample, as InitMission did, before the
        // prepared objects are activated.
        ActiveAircraft.SetPositionAndSpeed(displayArea.transform.TransformPoint(figure.Maneuvers[playAs].recorded[0].position),
                    displayArea.transform.rotation * figure.Maneuvers[playAs].recorded[0].rotation, figure.Maneuvers[playAs].recorded[0].speed);
        trajectoryRender.gameObject.SetActive(true);
        magneticTrailer.gameObject.SetActive(true);
        magneticTrailer.LinkHud.SetActive(true);
        aligningHUD.SetActive(true);

        foreach (AircraftBot other in others)
        {
            other.gameObject.SetActive(true);
        }

        base.StartMission();

        var viewInGame = MenuMaster.instance.GetView("InGame") as MenuViewInGame;
        // The map button is hidden during this mission.
        viewInGame.BtnMap.gameObject.SetActive(false);

        Manager.instance.FooterMessage.Stop();
        ControlPanelManager.instance.Smoke.gameObject.SetActive(SmokeManagedByUser);
        Manager.instance.maneuverText.DisplayMessage(figure.title, 6, 1);
            
    }

    public override void GameOver(string Message)
    {
        base.GameOver(Message);
    }

    public override void InitIstantReplay(int index)
    {
        if (istantreplaySequence != null)
        {
            istantreplaySequence.SetActive(true);
        }
        base.InitIstantReplay(index);
    }

    public override void StopReplay()
    {
        if (istantreplaySequence != null)
        {
            istantreplaySequence.SetActive(false);
        }
        base.StopReplay();
    }


    public override void LoadNextLevel()
    {
        // Finds the play box whose ID equals the current box's nextID; when there is none, nothing
        // happens. An airshow box reloads the menu scene with the composer as the active menu, and
        // any other type opens the 3D briefing view.
        var nextPlayBox = PlayBox.PlayBoxes.FirstOrDefault((a) => { return a.ID == Master.SelectedPlayBox.nextID; });
        if (nextPlayBox != null)
        {
            if (nextPlayBox.playBoxType == PlayBox.PlayBoxType.Airshow)
            {
                Master.ActiveMenu = "AirshowComposer";
                Master.SelectedPlayBox = nextPlayBox;
                MenuMaster.PlaySceneLevel(Master.SceneMenu);
            }
            else
            {
                Master.SelectedPlayBox = nextPlayBox;
                MenuMaster.instance.LoadView("Briefing3D");
            }
        }
    }

    public override void Win()
    {
        // The state check lets Win act only once: a second call, or one made after game over, does
        // nothing, even though TrajectoryEnd schedules it with Invoke.
        if (Master.GameState != eGameState.WIN && Master.GameState != eGameState.GAMEOVER)
        {
            Master.GameState = eGameState.WIN;
            ActiveAircraft.End();
            CancelInvoke("ComputeStats");
            Master.Paused = true;

            SetGUIEnabled(false);
            // In view 1, the camera group is moved 10 units above the aircraft along its up axis
            // and aligned with it before the switch to view 0.
            if (currentView == 1)
            {
                CameraGroup.transform.position = ActiveAircraft.transform.position + ActiveAircraft.transform.up * 10;
                CameraGroup.transform.rotation = ActiveAircraft.transform.rotation;
            }
            SetView(0);

            // Smooth following is turned off and the rotating camera script is turned on for the
            // win screen.
            CameraGroup.GetComponent<CameraSmooth>().enabled = false;
            CameraGroup.GetComponent<RotateAR2>().enabled = true;

            SetRecording(false);

            InputManager.ActiveInputManager.ResetView(true);
            this.GUIMessage.Stop();
            Gui.GetComponentInChildren<AudioRadio>().Stop();

            MenuMusic.instance.GameMode = true;
            MenuMusic.instance.PlayRandomClips(4);

            PlayBox.CheckAchievements();

            MenuMaster.instance.LoadViewImmediate("IstantReplay");

        }
    }
}
