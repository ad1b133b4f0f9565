using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

    /// <summary>
    /// Plays one recorded maneuver of an aerobatic figure as the player's path, with the figure's
    /// other maneuvers flown by bots. Awake copies and trims the figure, loads the airport world
    /// and the intro. InitMission builds the trajectory render, magnetic trailer, HUDs and bots
    /// under the display area, all inactive, then activates the intro. StartMission, the intro's
    /// end event, activates them and begins play. TrajectoryEnd leads to Win two seconds later.
    /// </summary>
    public class Level_PanStandardManeuver : Level_StandardManeuver
    {
        [Space(20)]
        public bool SmokeManagedByUser;


        /// <summary>
        /// Holds one bot for each maneuver other than playAs. They are built in InitMission and
        /// activated in StartRealMission.
        /// </summary>
        private List<AircraftBot> others = new List<AircraftBot>();
        /// <summary>
        /// Working copy of the inherited figure, with maneuvers taken through GetCopy. Everything
        /// after Awake reads this copy, never figure.
        /// </summary>
        private AerobaticFigure figure1;
        [Space(20)]
        [Tooltip("Se non specificato viene preso il nome dell'aeroporto sotto Intros/")]
        public string CustomIntro = String.Empty;

        [Multiline]
        public string CustomIntroMessage = String.Empty;

        /// <summary>
        /// Instantiated in Awake, activated at the end of InitMission and deactivated by the first
        /// StartMission call.
        /// </summary>
        GameObject introSequence;
        /// <summary>
        /// Optional; switched on in InitIstantReplay and off in StopReplay.
        /// </summary>
        public GameObject istantreplaySequence;

        /// <summary>
        /// Its transform is the frame for all recorded positions. The trajectory render, link HUD
        /// and bots are parented to it.
        /// </summary>
        TargetTag displayArea;

        MagneticTrailer magneticTrailer;

        ManeuverTrajectoryRender trajectoryRender;
        GameObject aligningHUD;

        RW_Airport airport;
        [HideInInspector]
        public float FigureTotalTime;
        protected override void Awake()
        {
            randomStartRangeMin = 10000;
            randomStartRangeMin = 20000;
            figure1 = new AerobaticFigure();
            // Maneuvers are copied one by one and the figure's settings field by field.
            // BriefingGraphics stays null in the copy when the source has none.
            figure1.Maneuvers = new Maneuver[figure.Maneuvers.Length];
            for (int i = 0; i < figure.Maneuvers.Length; i++)
            {
                figure1.Maneuvers[i] = figure.Maneuvers[i].GetCopy();
            }
            figure1.title = figure.title;
            figure1.iconName = figure.iconName;
            figure1.isOfficial = figure.isOfficial;
            figure1.officialNumber = figure.officialNumber;
            figure1.needTakeoffLand = figure.needTakeoffLand;
            figure1.playAsDefault = figure.playAsDefault;
            figure1.secondCutFromBegining = figure.secondCutFromBegining;
            figure1.secondCutFromEnd = figure.secondCutFromEnd;
            figure1.acceleration = figure.acceleration;
            figure1.waitBeforeRestart = figure.waitBeforeRestart;
            figure1.briefingZoom = figure.briefingZoom;
            figure1.cameraScript = figure.cameraScript;
            if (figure.BriefingGraphics != null)
            {
                figure1.BriefingGraphics = new BriefingGraphic[figure.BriefingGraphics.Length];
                figure.BriefingGraphics.CopyTo(figure1.BriefingGraphics, 0);
            }
            

            // The cut comes from the player's maneuver but is applied to every maneuver, each
            // shifted by its own first kept timestamp. Example: times 0, 0.5, 1.0, 1.5 with cut
            // 0.7 give count 2 and time 1.0, so 1.0 and 1.5 remain and become 0 and 0.5. If no
            // state exceeds the cut, every state is dropped.
            float cut = figure1.Maneuvers[playAs].TimeCutFromStart;
            if (cut > 0)
            {
                foreach (Maneuver m in figure1.Maneuvers)
                {
                    int count = 0;
                    float time = 0;
                    foreach (PilotState state in m.recorded)
                    {
                        time = state.time;
                        if (time > cut)
                            break;
                        count++;
                    }
                    PilotState[] sn = new PilotState[m.recorded.Length - count];
                    Array.Copy(m.recorded, count, sn, 0, m.recorded.Length - count);
                    m.recorded = sn;
                    foreach (PilotState state1 in m.recorded)
                    {
                        state1.time -= time;
                    } 
                }
            }

            // The end cut is measured from the shortest recording's last timestamp, so all
            // maneuvers end at the same moment. Example: the shortest ends at 10 with cut 2, so
            // the threshold is 8. A recording with times 7.5, 8, 8.5 keeps up to 7.5. Nothing is
            // cut unless total exceeds cut2.
            float cut2 = figure1.Maneuvers[playAs].TimeCutFromEnd;
            if (cut2 > 0)
            {
                float total = figure1.Maneuvers[0].recorded[figure1.Maneuvers[0].recorded.Length - 1].time;
                foreach (Maneuver m in figure1.Maneuvers)
                {
                    if(m.recorded[m.recorded.Length - 1].time < total)
                        total = m.recorded[m.recorded.Length - 1].time;
                }
                Debug.Log(total);
                Debug.Log(cut2);
                if (total > cut2)
                {

                    foreach (Maneuver m in figure1.Maneuvers)
                    {
                        int c = 0;
                        c = m.recorded.Length-1;
                        // Walks back from the end until a state lies strictly before the
                        // threshold. c is -1 when none does, which gives an empty array.
                        for (; c >= 0; c--)
                        {
                            if (m.recorded[c].time < total - cut2)
                            {
                                break;
                            }
                        }
                        PilotState[] sn = new PilotState[c + 1];
                        Array.Copy(m.recorded, 0, sn, 0, c + 1);
                        m.recorded = sn;
                    }
                }
            }

            // Any gear state other than UP in the first recorded state counts as DOWN.
            if (figure1.Maneuvers[playAs].recorded[0].gear == eGearState.UP) StartCarrello = eGearState.UP;
            else StartCarrello = eGearState.DOWN;

            FigureTotalTime = figure1.Maneuvers[playAs].recorded.Last().time - 13;
            base.Awake();
            RW_Main.Init();
            airport = RW_Main.Airports.FirstOrDefault(a => a.Ident == Master.SelectedPlayBox.AirportIdent);
            RW_WorldManager.instance.LoadWorld(airport.Latitude, airport.Longitude);
            if (String.IsNullOrEmpty(CustomIntro))
                CustomIntro = Master.SelectedPlayBox.AirportIdent;

            // Points the sequencer's event target at this object and its end event name at
            // StartMission, the override below that begins play.
            introSequence = Instantiate(Resources.Load("intros/" + CustomIntro)) as GameObject;
            introSequence.GetComponent<RSequencerManager>().m_EventTarget = gameObject;
            introSequence.GetComponent<RSequencerManager>().m_EventEndName = "StartMission";


            addFreeFlight();
            
        }

        public override void InitMission()
        {

            displayArea = null; 
            // Figures needing takeoff and landing prefer the "<ident>_DA_TAKEOFF" tag. Otherwise,
            // or when that tag is missing, "<ident>_DA" is used.
            if (figure1.needTakeoffLand)
            {
                displayArea = TargetTag.AllTargetTags.Where(a => a.Name.Equals(Master.SelectedPlayBox.AirportIdent + "_DA_TAKEOFF")).FirstOrDefault();
            }
            if (displayArea == null)
            {
                displayArea = TargetTag.AllTargetTags.Where(a => a.Name.Equals(Master.SelectedPlayBox.AirportIdent + "_DA")).FirstOrDefault();
            }
            if (displayArea == null)

            {
                Debug.LogErrorFormat("THE AIRPORT {0} MUST CONTAIN TargetTag With NAME {0}_DA", Master.SelectedPlayBox.AirportIdent);
            }

            // Stays inactive until StartRealMission. Its first child's rudder render gets the same
            // maneuver.
            GameObject trend = Instantiate(Resources.Load("TrajectoryRender")) as GameObject;
            trend.SetActive(false);
            trend.transform.parent = displayArea.transform;
            trend.transform.localPosition = Vector3.zero;
            trend.transform.localEulerAngles = Vector3.zero;

            trajectoryRender = trend.GetComponent<ManeuverTrajectoryRender>();

            trajectoryRender.maneuver = figure1.Maneuvers[playAs];

            trend.transform.GetChild(0).GetComponent<ManeuverRudderTrajectoryRender>().maneuver = figure1.Maneuvers[playAs];


            // The trailer hangs under the level object, but its link HUD hangs under the display
            // area. That HUD carries the TargetTag "TAG", which becomes the navigation target
            // after base.InitMission.
            GameObject mt = new GameObject("MagneticTrailer");
            mt.SetActive(false);
            mt.transform.parent = transform;
            mt.transform.localPosition = Vector3.zero;
            mt.transform.localEulerAngles = Vector3.zero;
            mt.transform.localScale = Vector3.one;
            magneticTrailer = mt.AddComponent<MagneticTrailer>();
            magneticTrailer.maneuver = figure1.Maneuvers[playAs];
            magneticTrailer.manageSmoke = !SmokeManagedByUser;
            magneticTrailer.LinkHud = Instantiate(Resources.Load("LinkHud")) as GameObject;
            magneticTrailer.LinkHud.SetActive(false);
            magneticTrailer.LinkHud.transform.parent = displayArea.transform;
            magneticTrailer.LinkHud.transform.localPosition = Vector3.zero;
            magneticTrailer.LinkHud.transform.localEulerAngles = Vector3.zero;
            magneticTrailer.LinkHud.transform.localScale = Vector3.one;
            TargetTag tag = magneticTrailer.LinkHud.AddComponent<TargetTag>();
            tag.Name = "TAG";
            tag.OnDistance = 100;
            tag.IsWaypoint = true;

            // Parented to the aircraft at zero offset, so it follows the player.
            aligningHUD = Instantiate(Resources.Load("LinkHudAircraft")) as GameObject;
            aligningHUD.SetActive(false);
            aligningHUD.transform.parent = ActiveAircraft.transform;
            aligningHUD.transform.localPosition = Vector3.zero;
            aligningHUD.transform.localEulerAngles = Vector3.zero;
            aligningHUD.transform.localScale = Vector3.one;

            // The first recorded position is in display-area space, offset by RibonOffset rotated
            // by the recorded rotation, then converted to world space. StartRealMission repeats
            // the same placement.
            ActiveAircraft.SetPositionAndSpeed(displayArea.transform.TransformPoint(figure1.Maneuvers[playAs].recorded[0].position+ figure1.Maneuvers[playAs].recorded[0].rotation * ActiveAircraft.RibonOffset),
                displayArea.transform.rotation * figure1.Maneuvers[playAs].recorded[0].rotation, figure1.Maneuvers[playAs].recorded[0].speed);
            InputManager.ActiveInputManager.Potenza = figure1.Maneuvers[playAs].recorded[0].thottle;

            // Entry 0 colors the main smoke and entry i colors OtherSmokeSystem[i - 1]. Three
            // entries color the main system, Other[0] and Other[1].
            if (figure1.Maneuvers[playAs].overrideSmokeColor != null && figure1.Maneuvers[playAs].overrideSmokeColor.Length > 0)
            {
                ActiveAircraft.SmokeSystem.startColor = Maneuver.SmokeColors[(int)figure1.Maneuvers[playAs].overrideSmokeColor[0]];
                for (int ii = 1; ii < figure1.Maneuvers[playAs].overrideSmokeColor.Length; ii++)
                {
                    ActiveAircraft.OtherSmokeSystem[ii - 1].startColor = Maneuver.SmokeColors[(int)figure1.Maneuvers[playAs].overrideSmokeColor[ii]];
                }
            }

            // With gear not up at the start, each SetAnimation in the aircraft has pos reset to 0
            // and Start run again.
            if (figure1.Maneuvers[playAs].recorded[0].gear != eGearState.UP)
            {
                SetAnimation[] ani = ActiveAircraft.GetComponentsInChildren<SetAnimation>();

                foreach (SetAnimation a in ani)
                {
                    a.pos = 0;
                    a.Start();
                }
            }

            // Each non-player maneuver gets an inactive copy of its FlyObject, placed at its start
            // pose under the display area and named after its script plus the index.
            others = new List<AircraftBot>();
            for (int i = 0; i < figure1.Maneuvers.Length; i++)
            {

                if (i != playAs)
                {
                    Maneuver man = figure1.Maneuvers[i];
                    GameObject g = Instantiate(man.FlyObject);
                    g.SetActive(false);
                    g.transform.parent = displayArea.transform;
                    g.transform.localPosition = man.StartPosition;
                    g.transform.localEulerAngles = man.orientation;
                    g.transform.localScale = Vector3.one;
                    g.name = man.Script.name+i;
                    ScriptPilot sp = g.GetComponent<ScriptPilot>();

                    if (man.overrideSmokeColor != null && man.overrideSmokeColor.Length > 0)
                    {
                        sp.m_Smoke.startColor = Maneuver.SmokeColors[(int)man.overrideSmokeColor[0]];
                        for (int ii = 1; ii < man.overrideSmokeColor.Length; ii++)
                        {
                            sp.other_Smoke[ii - 1].startColor = Maneuver.SmokeColors[(int)man.overrideSmokeColor[ii]];
                        }
                    }

                    // Smoke colors and hooksGraphics are read from ScriptPilot before the
                    // colliders, Rigidbody and ScriptPilot are destroyed. That leaves AircraftBot
                    // to move the object along its maneuver.
                    AircraftBot ab = g.AddComponent<AircraftBot>();
                    ab.maneuver = figure1.Maneuvers[i];
                    ab.hooksGraphics = g.GetComponent<ScriptPilot>().hooksGraphics;
                    others.Add(ab);

                    Collider[] cs = g.GetComponentsInChildren<Collider>();
                    foreach (Collider c in cs)
                    {
                        Destroy(c);
                    }
                    Destroy(g.GetComponent<Rigidbody>());
                    Destroy(g.GetComponent<ScriptPilot>());
                }
            }
            // The intro is activated only after all mission objects exist, since its end event
            // triggers StartMission, which uses them.
            introSequence.SetActive(true);
            base.InitMission();

            RW_NavigationManager.instance.SetTargetTag(tag);
            InGamePoints.instance.manageSmoke = SmokeManagedByUser;

		    // The default message is the scenario name, then coordinates to two decimals. For
		    // example, latitude 45.1234 and longitude 9.876 give "45.12 9.88".
		    if (String.IsNullOrEmpty(CustomIntroMessage))
            {
              Manager.instance.FooterMessage.DisplayMessage(
                  String.Format("{0}\n{1:0.00} {2:0.00}",
                      Localization.Get(Master.SelectedPlayBox.ScenarioName.ToUpper()),
                      airport.Latitude,
                      airport.Longitude),
                      20,
                      delay: 1);
            }
            else
            {

                Manager.instance.FooterMessage.DisplayMessage(CustomIntroMessage,
                          20,
                      delay: 1);
            }

        }

        public override void ShowGameOverSummary()
        {
            // Scoring is stopped and the aligning HUD hidden before the base summary is shown.
            InGamePoints.instance.stopped = true;
            aligningHUD.SetActive(false);
            base.ShowGameOverSummary();
        }

        void TrajectoryEnd()
        {
            InGamePoints.instance.stopped = true;
            aligningHUD.SetActive(false);
            // Invoke calls Win by name after 2 seconds.
            Invoke("Win", 2);
        }

        /// <summary>
        /// Makes StartMission act only once, however many times it is called.
        /// </summary>
        bool started = false;
        public override void StartMission()
        {
 
            if (!started)
            {
                started = true;
                introSequence.SetActive(false);
                StartRealMission();
            }
        }
        /// <summary>
        /// Puts the aircraft back at the first recorded state, then activates everything
        /// InitMission created inactive. The smoke button is visible only when the user manages
        /// smoke.
        /// </summary>
        public void StartRealMission()
        {
           
            ActiveAircraft.SetPositionAndSpeed(displayArea.transform.TransformPoint(figure1.Maneuvers[playAs].recorded[0].position + 
                figure1.Maneuvers[playAs].recorded[0].rotation * ActiveAircraft.RibonOffset),
                displayArea.transform.rotation * figure1.Maneuvers[playAs].recorded[0].rotation,
                figure1.Maneuvers[playAs].recorded[0].speed);
            trajectoryRender.gameObject.SetActive(true);
            magneticTrailer.gameObject.SetActive(true);
            magneticTrailer.LinkHud.SetActive(true);
            aligningHUD.SetActive(true);
            foreach (AircraftBot a in others)
            {
                a.gameObject.SetActive(true);
            }

            base.StartMission();
            MenuViewInGame m = MenuMaster.instance.GetView("InGame") as MenuViewInGame;
            m.BtnMap.gameObject.SetActive(false);
            Manager.instance.FooterMessage.Stop();
            ControlPanelManager.instance.Smoke.gameObject.SetActive(SmokeManagedByUser);
            Debug.Log(figure1.title);
            Manager.instance.maneuverText.DisplayMessage(figure1.title,6,delay:1);
        }


        public override void GameOver(string Message)
        {
                base.GameOver(Message);
        }

        public override void InitIstantReplay(int index)
        {
            // The base replay setup runs before the optional replay sequence is shown and playback
            // starts.
            base.InitIstantReplay(index);
            if (istantreplaySequence != null) istantreplaySequence.SetActive(true);
            Level.ActiveLevel.StartReplay();
        }

        public override void StopReplay()
        {
            if (istantreplaySequence != null) istantreplaySequence.SetActive(false);
            base.StopReplay();
        }

        public override void LoadNextLevel()
        {

            // Finds the play box whose ID equals the current nextID. If none matches, nothing
            // happens.
            PlayBox pb = PlayBox.PlayBoxes.Where(a => a.ID == Master.SelectedPlayBox.nextID).FirstOrDefault();
            if (pb != null)
            {
                // Airshow play boxes go to the composer menu scene, while others open the 3D
                // briefing view.
                if (pb.playBoxType == PlayBox.PlayBoxType.Airshow)
                {
                    Master.ActiveMenu = "AirshowComposer";
                    Master.SelectedPlayBox = pb;
                    MenuMaster.PlaySceneLevel(Master.SceneMenu);
                }
                else
                {
                

                    Master.SelectedPlayBox = pb;
                    MenuViewBriefingInGame.goToMenu = true;
                    MenuMaster.instance.LoadView("Briefing3D");
                  
                }
                
            }

        } 
        public override void Win()
        {
        // Runs only once per mission: a Win, including the one scheduled by TrajectoryEnd, does
        // nothing after a win or game over.
        if (Master.GameState != eGameState.WIN && Master.GameState != eGameState.GAMEOVER)
        {
            Master.GameState = eGameState.WIN;

            ActiveAircraft.End();
			CancelInvoke("ComputeStats");

            Master.Paused = true;
            SetGUIEnabled(false);
            // In view 1 the camera group is moved 10 units along the aircraft's up axis and given
            // its rotation before view 0 is set. The orbiting RotateAR2 then replaces smoothing.
            if (currentView == 1)
            {
                CameraGroup.transform.position = ActiveAircraft.transform.position + ActiveAircraft.transform.up * 10;
                CameraGroup.transform.rotation = ActiveAircraft.transform.rotation;
            }
            SetView(0);
            CameraGroup.GetComponent<CameraSmooth>().enabled = false;
            ((RotateAR2)CameraGroup.GetComponent<RotateAR2>()).enabled = true;
            SetRecording(false);
            InputManager.ActiveInputManager.ResetView(true);
			GUIMessage.Stop();

			Gui.GetComponentInChildren<AudioRadio> ().Stop ();

			MenuMusic.instance.GameMode = true;
			// Random clips play unless a CustomAudioClip is set.
			if(CustomAudioClip==null)MenuMusic.instance.PlayRandomClips (4);
            else MenuMusic.instance.PlayClip(CustomAudioClip);

            // Achievements are checked before the instant replay view loads.
            PlayBox.CheckAchievements();
                MenuMaster.instance.LoadViewImmediate("IstantReplay");
           
        }
    }
}
