/*
 * Sets up the additive mode at the selected airport. The aircraft is forced to F18, a new next
 * maneuver is created and a help briefing is added on first use only; then the base setup runs,
 * free flight is added and the world is loaded at the airport's coordinates.
 */
using System.Linq;
using UnityEngine;

public class Level_BlueAdditiveMode : Level_AdditiveMode
{
    protected override void Awake()
    {
        WinViewName = "WinAdditive";

        nextManeuver = new Maneuver();
        
        Master.SelectedPlayBox.aircraft = "F18";

        // Setting start position

        randomStartRangeMin = 10000;
        randomStartRangeMin = 20000;

        // Once helpShown is true, later calls no longer build the help briefing.
        if (!helpShown)
        {
            BriefingHelp help = new BriefingHelp();
            help.name = "generic";
            help.time = 2;
            help.parameter = "BRIEFING_ADDITIVEMODE_HELP";
            help.control = "EndRecording";
            briefings = new BriefingHelp[] { help };
            helpShown = true;
        }

        base.Awake();
        addFreeFlight();
        RW_Main.Init();

        RW_Airport airport = RW_Main.Airports.FirstOrDefault(a => a.Ident == Master.SelectedPlayBox.AirportIdent);

        RW_WorldManager.instance.LoadWorld(airport.Latitude, airport.Longitude);
    }

}
