// Small working replacement for the NGUI widgets the game's scripts call: widgets keep what the
// code sets (text, colour, alpha, fill, sprite), buttons run their click delegates, tweens animate.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public virtual float alpha { get { return color.a; } set { color.a = value; } }
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public int fontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	/// <summary>Nothing is drawn, so every text fits the label as it is.</summary>
	public bool Wrap(string text, out string final)
	{
		final = text;
		return true;
	}
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

/// <summary>A method to call on a target, as NGUI's buttons and sliders keep them.</summary>
[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	// The method's one argument, when it takes one.
	public string parameter;

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d.target == null) continue;
			else if (d.parameter != null) d.target.SendMessage(d.methodName, d.parameter, SendMessageOptions.DontRequireReceiver);
			else d.target.SendMessage(d.methodName, SendMessageOptions.DontRequireReceiver);
	}
}

// NGUI's event camera: the last widget collider that a touch or the mouse hit (the host sets it
// when it presses a widget).
public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	[SerializeField] bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled && enabled; }
		set { mEnabled = value; }
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>A check box: a click turns its value over.</summary>
public class UIToggle : MonoBehaviour
{
	public bool value;

	void OnClick()
	{
		value = !value;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}

/// <summary>A text field: typing sets value, and submitting runs the onSubmit delegates.</summary>
public class UIInput : MonoBehaviour
{
	public string value = "";
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}
