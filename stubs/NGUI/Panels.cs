// Small working replacement for NGUI's panels, scroll views, grids, sliders and tweens.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector2 clipOffset;
}

public class UIRoot : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	/// <summary>
	/// Does nothing in this stub, unlike NGUI, whose ResetPosition moves the scroll view's content
	/// back to its starting place.
	/// </summary>
	public void ResetPosition() { }
}

public class UISlider : UIWidget
{
	// The slider tells eventReceiver of a new value through functionName.
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float mValue;

	public float value
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>Animates from its start value to its end value over duration seconds once played.</summary>
public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	// Run when the tween reaches its end.
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	protected float factor;
	bool forward = true;

	public void ResetToBeginning()
	{
		factor = forward ? 0f : 1f;
		Sample(factor);
	}

	public void PlayForward()
	{
		forward = true;
		enabled = true;
	}

	public void PlayReverse()
	{
		forward = false;
		enabled = true;
	}

	/// <summary>
	/// Plays once at an even rate with no delay, while NGUI's tweens also offer a start delay,
	/// looping or ping-pong styles and an easing curve.
	/// </summary>
	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		factor = Mathf.Clamp01(factor + (forward ? 1 : -1) * dt / Mathf.Max(duration, 1e-4f));
		Sample(factor);
		if (factor == (forward ? 1f : 0f))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected virtual void Sample(float t)
	{
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void Sample(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	protected override void Sample(float t) { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = Color.Lerp(from, to, t); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public bool removeAtEnd;
	protected override void Sample(float t) { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = Mathf.Lerp(from, to, t); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

/// <summary>Sizes a widget relative to the screen.</summary>
public class UIStretch : MonoBehaviour
{
	public Vector2 relativeSize = Vector2.one;

	void Update()
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			w.width = Mathf.RoundToInt(Screen.width * relativeSize.x);
			w.height = Mathf.RoundToInt(Screen.height * relativeSize.y);
		}
	}
}

/// <summary>Lays its children out in a column, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	/// <summary>
	/// Stacks every child in one downward column, unlike NGUI's UIGrid, which can also lay children
	/// out in a row, as its arrangement chooses.
	/// </summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			child.localPosition = new Vector3(0, -cellHeight * i++, 0);
	}
}

public static class NGUITools
{
	/// <summary>A copy of prefab under parent.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab, parent.transform);
		go.name = prefab.name;
		go.layer = parent.layer;
		return go;
	}

	public static void Destroy(Object obj)
	{
		GameObject go = obj as GameObject;
		if (go != null)
			go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go.GetComponentInParent<T>();
	}

	public static void DestroyImmediate(Object obj)
	{
		Object.DestroyImmediate(obj);
	}
}
