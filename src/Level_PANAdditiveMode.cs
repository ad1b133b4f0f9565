/*
 * Prepares an additive recording session: it picks the aircraft from the recording position and
 * queues a one-time help briefing. Then it runs the base setup, adds free flight and loads the
 * world around the selected airport.
 */
using UnityEngine;
using System.Linq;

public class Level_PANAdditiveMode : Level_AdditiveMode {

    protected override void Awake()
    {
        // Recording positions 0, 1 and 2 each map to a fixed aircraft; any other value leaves the
        // previously selected aircraft unchanged.
        if( Level_AdditiveMode.RecordingPosition == 0){
            Master.SelectedPlayBox.aircraft = "PANFrecciaAs1";
        }
        if( Level_AdditiveMode.RecordingPosition == 1){
            Master.SelectedPlayBox.aircraft = "PANRombettoAs6";
        }
        if( Level_AdditiveMode.RecordingPosition == 2){
            Master.SelectedPlayBox.aircraft = "PANSolo";
        }
        WinViewName = "WinAdditive";
        Level_AdditiveMode.nextManeuver = new Maneuver();

        randomStartRangeMin = 10000;
        randomStartRangeMin = 20000;

        // The help briefing is queued only while no record exists yet, and setting helpShown keeps
        // it from being queued again on later loads.
        if (!Level_AdditiveMode.helpShown && !Level_AdditiveMode.hasAlmostOneRecord)
        {
            BriefingHelp help = new BriefingHelp();
            help.name = "generic";
            help.time = Level_AdditiveMode.enablingControlsDelay;
            help.parameter = "BRIEFING_ADDITIVEMODE_HELP";
            help.control = "EndRecording";
            briefings = new BriefingHelp[] { help };

            Level_AdditiveMode.helpShown = true;
        }

        base.Awake();

        addFreeFlight();

        RW_Main.Init();
        // The world is centered on the airport whose Ident matches the play box's AirportIdent.
        var airport = RW_Main.Airports.FirstOrDefault(a => a.Ident == Master.SelectedPlayBox.AirportIdent);
        RW_WorldManager.instance.LoadWorld(airport.Latitude, airport.Longitude);
    }
}
