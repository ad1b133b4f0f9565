/*
 * Holds one on-screen message: localized text, timing, urgency, the sprite name for the speaker's
 * expression and an optional control name with a verb. The shorter CreateLocalized overloads all
 * call the full one, which fills defaults and derives the duration.
 */
using UnityEngine;

public class TextMessageEntity {

	public enum Expression {
		Normal1 = 0,
		Normal2,
		Warn1,
		Warn2,
		Relax,
		Nervous
	}

	public enum MessageUrgency {
		Normal = 0,
		Moderate,
		Priority
	}

	public string text = string.Empty;
	public float duration = 6;
	public float delay;
	public MessageUrgency urgency;
	public static string DefaultExpression = "co_normal1"; 
	public string expression = string.Empty;

	public bool hideAtEnd = true;

	public string evidenceVerb = string.Empty;
	public string evidenceTargetName = string.Empty;

	public static string getSpriteNameFromExpression(Expression expression) {
		// Entries line up with Expression by position; the trailing "empty" has no enum member.
		string[] exp = new string[] { "co_normal1", "co_normal2", "co_warn1", "co_warn2", "co_relax", "co_nervous", "empty" };
		return exp[(int)expression];
	}

	public static TextMessageEntity CreateLocalized(string _text, float _delay, float _duration) {
		return CreateLocalized(_text, Expression.Normal1, MessageUrgency.Normal, _delay, _duration, false, null, string.Empty);
	}

	public static TextMessageEntity CreateLocalized(string _text, float _delay, float _duration, string _targetEvidenceControl, string _evidenceVerb) {
		return CreateLocalized(_text, Expression.Normal1, MessageUrgency.Normal, _delay, _duration, false, _targetEvidenceControl, _evidenceVerb);
	}

	public static TextMessageEntity CreateLocalized(string _text, string _targetEvidenceControl, string _evidenceVerb) {
		// Zero delay and a fixed six-second duration.
		return CreateLocalized(_text, Expression.Normal1, MessageUrgency.Normal, 0, 6, false, _targetEvidenceControl, _evidenceVerb);
	}
	/// <param name="_duration">Durata del messaggio su schermo. se -1 viene calcolata automaticamente dalla lunghezza del testo</param>
	public static TextMessageEntity CreateLocalized(string _text, Expression _expression = Expression.Normal1, MessageUrgency _urgency = MessageUrgency.Normal, float _delay = 1, float _duration = -1, bool _hideAtEnd = false, string _targetEvidenceControl = null, string _evidenceVerb = "") {
		// Null or empty text keeps a six-second default; otherwise the text is localized and the
		// duration is 3 plus one second per 20 characters by integer division, e.g. 45 characters
		// give 3 + 2 = 5.
		TextMessageEntity me = new TextMessageEntity();
		if (string.IsNullOrEmpty(_text)) {
			me.text = string.Empty;
			me.duration = 6;
		}
		else {
			me.text = Localization.Get(_text);
			me.duration = 3 + me.text.Length / 20 ;
		}
		// Any duration other than -1, including 0, replaces the derived one.
		if(_duration != -1) {
			me.duration = _duration;
		}
		me.delay = _delay;
		me.urgency = _urgency;
		me.expression = getSpriteNameFromExpression(_expression);
		me.hideAtEnd = _hideAtEnd;
		me.evidenceVerb = _evidenceVerb;
		me.evidenceTargetName = _targetEvidenceControl;
		return me;
	}
}
