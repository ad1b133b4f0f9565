/*
 * Sets up an in-flight refuelling level. The tanker WR is moved to a random horizontal spot,
 * keeping its height. Three steps follow: refuel at WR within 2500, fly to the airport within
 * 5000, then land there. The airport is ARP1 unless a scenario for the loaded scene supplies a
 * random one.
 */
using System;
using System.Linq;
using UnityEngine;

public class Level_Refuel : Level_Replay
{
	public GameObject WR;
	protected override void Awake ()
	{
		base.Awake ();
		string aeroportoapertura = "ARP1";
		ScenarioItem scenario = Master.ScenariosAvailable.Where (a => a.Scene == Application.loadedLevelName).FirstOrDefault ();
		if (scenario != null) {
			aeroportoapertura = scenario.GetRandomAirport ();
		}
		// The integer Random.Range excludes its maximum, so x and z fall between -4000 and 3999.
		WR.transform.position = new Vector3 (UnityEngine.Random.Range (-4000, 4000), WR.transform.position.y, UnityEngine.Random.Range (-4000, 4000));
		LevelStep s1 = new LevelStep_Refuel ();
		s1.TargetName = "WR";
		s1.TargetGO = WR;
		s1.AltLimit = 0;
		s1.Distance = 2500;
		s1.MessageBriefing = Localization.Get ("msg_inflightrefuel");
		s1.Message = TextMessageEntity.CreateLocalized ("msg_inflightrefueldesc", TextMessageEntity.Expression.Normal1);
		s1.AudioClipName="flynextwaypoint";
		Steps.Add (s1);

		LevelStep s5 = new LevelStep_FlyTo ();
		s5.TargetGO = GameObject.Find (aeroportoapertura);
		s5.TargetName = aeroportoapertura;
		s5.Message = TextMessageEntity.CreateLocalized ("msg_flytoairbase", TextMessageEntity.Expression.Normal1);
		s5.Distance = 5000;
		s5.AudioClipName="flyairbase";
		Steps.Add (s5);

		LevelStep s6 = new LevelStep_LandingAirbase ();
		s6.TargetGO = GameObject.Find (aeroportoapertura);
		s6.TargetName = aeroportoapertura;
		s6.MessageBriefing = Localization.Get ("msg_landonairbase");
		s6.Message = TextMessageEntity.CreateLocalized ("msg_clearedland", TextMessageEntity.Expression.Normal1);
		s6.AudioClipName="landairbase";
		Steps.Add (s6);
	}
	protected override void Start ()
	{
		base.Start ();
		// The fuel level is set one second after Start, through set.
		Invoke ("set", 1);
	}
	void set()
	{
		Level.ActiveLevel.ActiveAircraft.FuelLeft = 3300f;
		// The state manager stores fuel as a fraction, for example 3300 of an initial 6600 gives
		// 0.5.
		StateManager.ActiveStateManager.FuelLeft = ActiveAircraft.FuelLeft / ActiveAircraft.InitialFuel;
		foreach (var item in Gui.GetComponentsInChildren<GUIFuel> ()) {
			item.UpdateImmediate ();
		}
	}
}
