/*
 * Free-flight scenario level: after the base setup it appends one step, with an empty target name,
 * that shows the localized free-flight message.
 */
using UnityEngine;

public class Level_Scenario : Level {
	protected override void Awake () {
		base.Awake();
		GameObject takeoff = FindGO(GameObject.Find("ARP1"),"TakeoffTag");
		LevelStep ls1 = new LevelStep();
		ls1.TargetName = string.Empty;
		ls1.Message =  TextMessageEntity.CreateLocalized("msg_freeflight", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal, 1f, -1f, false, null, string.Empty);
		Steps.Add(ls1);
	}
}
