/*
 * Sets up one figure of a composed airshow before the scene starts. It takes the current figure
 * from the composer's list, wrapping the index back to the start and resetting the scores at the
 * first figure, and rebuilds a working figure from copies of its maneuvers and properties. The
 * recorded samples of every maneuver are trimmed at both ends using the cuts of the played
 * maneuver, and the aircraft variant follows a stored or default formation position. After the
 * base setup it loads the world at the selected airport and spawns an intro that signals
 * StartMission when it ends.
 */
using UnityEngine;
using System.Linq;

public class Level_PANAirshow : Level_Airshow
{
    [HideInInspector]
    public int pony;
    
    protected override void Awake()
    {
        // An index equal to Count means every figure has been played, so the sequence restarts at
        // the first figure.
        if (MenuViewComposeAirshow.figureIndex == MenuViewComposeAirshow.includedFigures.Count)
        {
            MenuViewComposeAirshow.figureIndex = 0;
        }

        // Scores reset only at the first figure, so they add up across the figures of one airshow.
        if (MenuViewComposeAirshow.figureIndex == 0)
        {
            points = 0;
            extra = 0;
            totalAccuracy = 0;
            timeAccuracy = 0;
        }

        var tmpFigure = MenuViewComposeAirshow.includedFigures[MenuViewComposeAirshow.figureIndex];
        
        #region FIGURE COPY...

        // A saved per-figure choice overrides the figure's default maneuver to play as.
        playAsCollectionIndex = PlayerPrefs.GetInt(tmpFigure.name + "_defaultindex", tmpFigure.playAsDefault);
        figure = new AerobaticFigure();

        // copy the maneuver list
        figure.Maneuvers = new Maneuver[tmpFigure.Maneuvers.Length];
        for (int i = 0; i < tmpFigure.Maneuvers.Length; i++)
        {
            figure.Maneuvers[i] = tmpFigure.Maneuvers[i].GetCopy();
        }

        // copy figure infos
        figure.name = tmpFigure.name;
        figure.title = tmpFigure.title;
        figure.iconName = tmpFigure.iconName;
        figure.isOfficial = tmpFigure.isOfficial;
        figure.officialNumber = tmpFigure.officialNumber;
        figure.needTakeoffLand = tmpFigure.needTakeoffLand;
        figure.playAsDefault = tmpFigure.playAsDefault;
        figure.secondCutFromBegining = tmpFigure.secondCutFromBegining;
        figure.secondCutFromEnd = tmpFigure.secondCutFromEnd;
        figure.acceleration = tmpFigure.acceleration;
        figure.waitBeforeRestart = tmpFigure.waitBeforeRestart;
        figure.briefingZoom = tmpFigure.briefingZoom;
        figure.cameraScript = tmpFigure.cameraScript;

        
        if (tmpFigure.BriefingGraphics != null)
        {
            figure.BriefingGraphics = new BriefingGraphic[tmpFigure.BriefingGraphics.Length];
            tmpFigure.BriefingGraphics.CopyTo(figure.BriefingGraphics, 0);
        }

        #endregion FIGURE COPY...

        // Both cuts are read from the played maneuver but applied to every maneuver, so all
        // recordings stay aligned in time.
        float timeCut = figure.Maneuvers[playAsCollectionIndex].TimeCutFromStart;

        if (timeCut > 0)
        {
            foreach (var man in figure.Maneuvers)
            {

                // Counts samples whose time is at or below the cut. Example: times 0, 1, 2, 3 with
                // cut 1.5 give count 2, and timeReference ends at 2, so samples 2 and 3 are kept
                // and rebased to 0 and 1. If no sample passes the cut, every sample is dropped.
                int countRecord = 0;
                float timeReference = 0;
                foreach (var record in man.recorded)
                {
                    timeReference = record.time;
                    if (timeReference > timeCut)
                        break;
                    countRecord++;
                }

                Debug.Log("CUT ON : " + countRecord);

                PilotState[] recordedFinal = new PilotState[man.recorded.Length - countRecord];
                System.Array.Copy(man.recorded, countRecord, recordedFinal, 0, man.recorded.Length - countRecord);
                
                man.recorded = recordedFinal;

                foreach (var record in man.recorded)
                    record.time = record.time - timeReference;
            }
        }

        float timeCutEnd = figure.Maneuvers[playAsCollectionIndex].TimeCutFromEnd;

        if (timeCutEnd > 0)
        {
            // The end cut is measured from the shortest recording: timeReference becomes the
            // smallest last-sample time among all maneuvers.
            float timeReference = figure.Maneuvers[0].recorded[figure.Maneuvers[0].recorded.Length - 1].time;
            foreach (var man in figure.Maneuvers)
            {
                if (man.recorded[man.recorded.Length - 1].time < timeReference)
                {
                    timeReference = man.recorded[man.recorded.Length - 1].time;
                }
            }

            Debug.Log(timeReference);
            Debug.Log(timeCutEnd);

            // Trimming happens only when that shortest recording is longer than the end cut.
            if (timeReference > timeCutEnd)
            {
                foreach (var man in figure.Maneuvers)
                {
                    // Scans backward for the last sample earlier than timeReference - timeCutEnd
                    // and keeps everything up to it. Example: shortest end 10, cut 3, times 0, 4,
                    // 8, 12 keep 0 and 4, since 8 is not below 7.
                    int countRecord = 0;
                    countRecord = man.recorded.Length - 1;
                    for (; countRecord >= 0; countRecord--)
                    {
                        if (man.recorded[countRecord].time < timeReference - timeCutEnd)
                            break;
                    }

                    PilotState[] recordedFinal = new PilotState[countRecord + 1];
                    System.Array.Copy(man.recorded, 0, recordedFinal, 0, countRecord + 1);

                    man.recorded = recordedFinal;
                }
            }
        }

        // The first ';'-separated entry of playAsCollection gives the default position; if it
        // fails to parse, TryParse leaves defaultPony at 0.
        var tmpC = figure.Maneuvers[playAsCollectionIndex].playAsCollection;
        int defaultPony = 1;
        if (!string.IsNullOrEmpty(tmpC))
        {
            int.TryParse(tmpC.Split(';')[0], out defaultPony);
        }

        // A saved per-figure value takes precedence over that default.
        pony = PlayerPrefs.GetInt(figure.name + "_default", defaultPony);
        Debug.LogFormat("pony = {0}", pony);

        // Solo objects keep their own name. Freccia remaps positions 6 to 10 onto 1 to 5 (6→1,
        // 7→4, 8→5, 9→2, 10→3) before building PANFrecciaAs plus the position. Any other object
        // gets "As" and the position appended.
        switch (figure.Maneuvers[playAsCollectionIndex].FlyObject.name)
        {
            case "PANSolo":
                Master.SelectedPlayBox.aircraft = figure.Maneuvers[playAsCollectionIndex].FlyObject.name;
                break;
            case "PANSolo_carrello":
                Master.SelectedPlayBox.aircraft = figure.Maneuvers[playAsCollectionIndex].FlyObject.name;
                break;
            case "PANFreccia":
                if (pony == 6)
                    pony = 1;
                else if (pony == 7)
                    pony = 4;
                else if (pony == 8)
                    pony = 5;
                else if (pony == 9)
                    pony = 2;
                else if (pony == 10)
                    pony = 3;

                Master.SelectedPlayBox.aircraft = string.Format("PANFrecciaAs{0}", pony);
                Debug.Log(Master.SelectedPlayBox.aircraft);
                break;
            default:
                Master.SelectedPlayBox.aircraft = figure.Maneuvers[playAsCollectionIndex].FlyObject.name + "As" + pony;
                break;
        }



        Debug.LogFormat("START AIRSHOW Figure:{0} - {1} PlayAs:{2}", MenuViewComposeAirshow.figureIndex, figure.name, playAsCollectionIndex);

        randomStartRangeMin = 10000;
        randomStartRangeMin = 20000;

        // The starting gear follows the first recorded sample.
        if (figure.Maneuvers[playAsCollectionIndex].recorded[0].gear == eGearState.UP)
        {
            StartCarrello = eGearState.UP;
        }
        else
        {
            StartCarrello = eGearState.DOWN;
        }
        

        base.Awake();

        addFreeFlight();
        RW_Main.Init();
        // Stores the airport in the inherited field, and the world is then loaded at its
        // coordinates.
        airport = RW_Main.Airports.FirstOrDefault(a => a.Ident == Master.SelectedPlayBox.AirportIdent);
        
        RW_WorldManager.instance.LoadWorld(airport.Latitude, airport.Longitude);

        // Without a custom intro, the intro prefab is loaded from Resources/intros under the
        // airport ident.
        if (string.IsNullOrEmpty(CustomIntro))
            CustomIntro = Master.SelectedPlayBox.AirportIdent;

        introSequence = (GameObject)Instantiate(Resources.Load("intros/" + CustomIntro));
        // The sequencer sends the StartMission event back to this object when the intro finishes.
        introSequence.GetComponent<RSequencerManager>().m_EventTarget = gameObject;
        introSequence.GetComponent<RSequencerManager>().m_EventEndName = "StartMission";
    }

    public override void LoadNextLevel()
    {
        Debug.Log("Verificare corretteza funzione!!");

        // Returns to the airshow composer menu rather than loading another level.
        Master.ActiveMenu = "AirshowComposer";
        MenuMaster.PlaySceneLevel(Master.SceneMenu);
    }
}
