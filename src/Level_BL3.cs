/*
 * Builds a guided free-flight lesson as an ordered list of steps: take off from the selected
 * airport, fly to WP1, show a message, fly to WP2 and then WP3, show another message, and land
 * back at the same airport. Awake sets the win view and the message display, loads the world at
 * the airport's coordinates and appends the steps in that order. InitMission then starts the
 * mission at once, with no intro.
 */
using System.Linq;
using UnityEngine;

public class Level_BL3 : Level_FlightSimulator
{
    protected override void Awake()
    {
        WinViewName = "WinFreeFlight";

        base.Awake();

        // Step messages are shown on the shared maneuver text display.
        GUIMessage = Manager.instance.maneuverText;

        string airportident = Master.SelectedPlayBox.AirportIdent;

        RW_Main.Init();

        RW_Airport airport = RW_Main.Airports.FirstOrDefault(a => a.Ident == airportident);

        RW_WorldManager.instance.LoadWorld(airport.Latitude, airport.Longitude);

        // Steps are added in play order; takeoff targets the airport through its ident, with a
        // distance of 1000.
        LevelStep_TakeOff takeoff = new LevelStep_TakeOff();
        takeoff.TargetName = Master.SelectedPlayBox.AirportIdent;
        takeoff.MessageBriefing = Localization.Get("msg_takeoffairbase");
        takeoff.Message = TextMessageEntity.CreateLocalized("msg_takeoffairbase", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal, 1);
        takeoff.Distance = 1000;
        Steps.Add(takeoff);

        LevelStep_FlyTo flyto1 = new LevelStep_FlyTo();
        flyto1.TargetName = "WP1";
        flyto1.MessageBriefing = Localization.Get("msg_bl3_wp1");
        flyto1.Message = TextMessageEntity.CreateLocalized("msg_bl3_wp1", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal, 1);
        flyto1.Distance = 1000;
        Steps.Add(flyto1);

        // A message-only step with no briefing text; it shows the wp2 message before the WP2 leg,
        // whose own key has the _a suffix.
        LevelStep_Message msg = new LevelStep_Message();
        msg.MessageBriefing = null;
        msg.Message = TextMessageEntity.CreateLocalized("msg_bl3_wp2", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal, 1);
        msg.Distance = 1000;
        Steps.Add(msg);

        LevelStep_FlyTo flyto3 = new LevelStep_FlyTo();
        flyto3.TargetName = "WP2";
        flyto3.MessageBriefing = Localization.Get("msg_bl3_wp2_a");
        flyto3.Message = TextMessageEntity.CreateLocalized("msg_bl3_wp2_a", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal, 1);
        flyto3.Distance = 1000;
        Steps.Add(flyto3);

        LevelStep_FlyTo flyto4 = new LevelStep_FlyTo();
        flyto4.TargetName = "WP3";
        flyto4.MessageBriefing = Localization.Get("msg_bl3_wp3");
        flyto4.Message = TextMessageEntity.CreateLocalized("msg_bl3_wp3", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal, 1);
        flyto4.Distance = 1000;
        Steps.Add(flyto4);

        LevelStep_Message msg2 = new LevelStep_Message();
        msg2.MessageBriefing = null;
        msg2.Message = TextMessageEntity.CreateLocalized("msg_bl3_wp3_a", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal, 1);
        msg2.Distance = 1000;
        Steps.Add(msg2);

        // Landing sets no Distance and adds an audio clip name; its target is the same airport
        // ident used for takeoff.
        LevelStep_LandingAirbase landing = new LevelStep_LandingAirbase();
        landing.TargetName = airportident;
        landing.MessageBriefing = Localization.Get("msg_landonairbase");
        landing.Message = TextMessageEntity.CreateLocalized("msg_landonairbase", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal, 1);
        landing.AudioClipName = "landairbase";
        Steps.Add(landing);
    }

    /// <summary>
    /// StartMission is called right after the base setup, so the mission starts without waiting for
    /// an intro event.
    /// </summary>
    public override void InitMission()
    {
        base.InitMission();
        StartMission();
    }
}
