/*
 * Builds a free flight at the selected play box's airport. Awake loads the world at the airport
 * coordinates and queues seven steps in order: take off, fly to WP1, a message, fly to WP2 and
 * WP3, another message, then land back at the same airport. InitMission starts the mission right
 * away with no intro.
 */
using UnityEngine;
using System.Linq;
public class Level_RV4 : Level_FlightSimulator {
	protected override void Awake ()
	{
		// The win view name is set before base.Awake runs.
		WinViewName = "WinFreeFlight";
		base.Awake ();
		// Step messages are shown through the maneuver text display.
		GUIMessage = Manager.instance.maneuverText;
		string aeroportoapertura = Master.SelectedPlayBox.AirportIdent;
		RW_Main.Init();
		RW_Airport airport = RW_Main.Airports.Where(a => a.Ident == aeroportoapertura).FirstOrDefault();
		RW_WorldManager.instance.LoadWorld (airport.Latitude, airport.Longitude);
		LevelStep_TakeOff s1 = new LevelStep_TakeOff ();
		s1.TargetName = Master.SelectedPlayBox.AirportIdent;
		s1.MessageBriefing = Localization.Get ("msg_takeoffairbase");
		s1.Message = TextMessageEntity.CreateLocalized ("msg_takeoffairbase", TextMessageEntity.Expression.Normal1);

		// Each step uses a distance of 1000, except the landing step, which keeps its default.
		s1.Distance = 1000;
		Steps.Add (s1);

		LevelStep_FlyTo s2 = new LevelStep_FlyTo ();
		s2.TargetName = "WP1";
		s2.MessageBriefing = Localization.Get ("msg_bl3_wp1");
		s2.Message = TextMessageEntity.CreateLocalized ("msg_bl3_wp1", TextMessageEntity.Expression.Normal1);
		s2.Distance = 1000;
		Steps.Add (s2);

		LevelStep_Message s3 = new LevelStep_Message ();
		// Message steps have no briefing text and only show their in-flight message.
		s3.MessageBriefing = null;
		s3.Message = TextMessageEntity.CreateLocalized ("msg_bl3_wp2", TextMessageEntity.Expression.Normal1);
		s3.Distance = 1000;
		Steps.Add (s3);
		LevelStep_FlyTo s4 = new LevelStep_FlyTo ();
		s4.TargetName = "WP2";
		s4.MessageBriefing = Localization.Get ("msg_bl3_wp2_a");
		s4.Message = TextMessageEntity.CreateLocalized ("msg_bl3_wp2_a", TextMessageEntity.Expression.Normal1);
		s4.Distance = 1000;
		Steps.Add (s4);
		LevelStep_FlyTo s5 = new LevelStep_FlyTo ();
		s5.TargetName = "WP3";
		s5.MessageBriefing = Localization.Get ("msg_bl3_wp3");
		s5.Message = TextMessageEntity.CreateLocalized ("msg_bl3_wp3", TextMessageEntity.Expression.Normal1);
		s5.Distance = 1000;
		Steps.Add (s5);

		LevelStep_Message s6 = new LevelStep_Message ();
		s6.MessageBriefing = null;
		s6.Message = TextMessageEntity.CreateLocalized ("msg_bl3_wp3_a", TextMessageEntity.Expression.Normal1);
		s6.Distance = 1000;
		Steps.Add (s6);

		// Landing targets the same airport as the takeoff.
		LevelStep_LandingAirbase s7 = new LevelStep_LandingAirbase ();
		s7.TargetName = aeroportoapertura;
		s7.MessageBriefing = Localization.Get ("msg_landonairbase");
		s7.Message = TextMessageEntity.CreateLocalized ("msg_landonairbase", TextMessageEntity.Expression.Normal1);
		s7.AudioClipName="landairbase";
		Steps.Add (s7);
	}
	public override void InitMission ()
	{
		base.InitMission ();
		StartMission ();
	}
}
