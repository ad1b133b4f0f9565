/*
 * Keeps one sprite child per map pin in step with the Pins list each frame, and answers clicks
 * with the nearest shown pin. Zoom sets the centre and scale that ScreenPosition reads. Update
 * projects each pin through ScreenPosition, adds its group offset in Placed, then creates, shows,
 * hides or destroys children named by pin ID. OnClick uses the same Shown and Placed, so a click
 * is matched against the positions that are drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The world map: a Mercator map seen around a centre at a zoom (the share of the world's width
/// across the screen). Each shown pin is a sprite child placed at its screen position; a click
/// picks the nearest shown pin within baseDistanceForClick + variabileDistanceForClick × zoom
/// pixels and tells the listener through MapSelectionChanged.
/// </summary>
public class MapManager : MonoBehaviour
{
	public static MapManager ActiveMapManager;

	public List<MapPin> Pins = new List<MapPin>();
	public PinFixedGroupManager pinFixedGroupManager;
	public float baseDistanceForClick = 30f;
	public float variabileDistanceForClick = 300f;
	public GameObject listener;

	Vector2 center = new Vector2(0.5f, 0.5f);
	float zoom = 1f;

	void Awake()
	{
		ActiveMapManager = this;
	}

	public void ClearPins()
	{
		Pins.Clear();
		// Without a group, Placed adds no offsets until a new group is assigned.
		pinFixedGroupManager = null;
	}

	public void Zoom(float latitude, float longitude, float zoom)
	{
		center = Project(new Vector2(longitude, latitude));
		this.zoom = zoom;
	}

	public void RefreshPin(MapPin pin, Vector2 coordinate)
	{
		pin.Coordinate = coordinate;
	}

	static Vector2 Project(Vector2 lonLat)
	{
		// Clamping to ±85° keeps s away from ±1, so the log stays finite. For example, latitude 0
		// gives y 0.5, and longitude 180 gives x 1.
		float s = Mathf.Sin(Mathf.Clamp(lonLat.y, -85f, 85f) * Mathf.Deg2Rad);
		return new Vector2(lonLat.x / 360f + 0.5f, 0.5f + Mathf.Log((1 + s) / (1 - s)) / (4 * Mathf.PI));
	}

	public Vector2 ScreenPosition(MapPin pin)
	{
		// At zoom 1 the whole projected width spans Screen.width. At zoom 0.5 each unit covers
		// twice as many pixels.
		Vector2 p = (Project(pin.Coordinate) - center) * (Screen.width / zoom);
		return new Vector2(Screen.width / 2f, Screen.height / 2f) + p;
	}

	bool Shown(MapPin pin)
	{
		if (pin.Force == MapPin.ForceType.ForceHide) return false;
		if (pin.Force == MapPin.ForceType.ShowAlways) return true;
		Vector2 s = ScreenPosition(pin);
		// Reached only when Force is neither ForceHide nor ShowAlways. The pin must lie inside the
		// screen, edges included, at a zoom no greater than its MaxZoom.
		return zoom <= pin.MaxZoom && s.x >= 0 && s.y >= 0 && s.x <= Screen.width && s.y <= Screen.height;
	}

	Vector2 Placed(MapPin pin)
	{
		Vector2 s = ScreenPosition(pin);
		if (pinFixedGroupManager != null && pinFixedGroupManager.Pins.Contains(pin))
			s += pinFixedGroupManager.Offset(pin, ScreenPosition);
		return s;
	}

	void Update()
	{
		Dictionary<string, Transform> existing = new Dictionary<string, Transform>();
		foreach (Transform child in transform)
			existing[child.name] = child;
		// Pins sharing an ID share one child, and the last one in layer order sets it.
		foreach (MapPin pin in Pins.OrderBy(p => p.Layer))
		{
			Transform t;
			if (!Shown(pin))
			{
				if (existing.TryGetValue(pin.ID, out t)) t.gameObject.SetActive(false);
				continue;
			}
			if (!existing.TryGetValue(pin.ID, out t))
			{
				t = new GameObject(pin.ID).transform;
				t.parent = transform;
				t.gameObject.AddComponent<UISprite>();
			}
			t.gameObject.SetActive(true);
			t.GetComponent<UISprite>().spriteName = pin.Sprite;
			t.GetComponent<UISprite>().depth = pin.Layer;
			Vector2 s = Placed(pin);
			t.localPosition = new Vector3(s.x, s.y, 0);
		}
		// Hidden pins keep their inactive child for reuse. Only children whose names match no pin
		// ID are destroyed.
		foreach (var old in existing)
			if (!Pins.Any(p => p.ID == old.Key))
				Destroy(old.Value.gameObject);
	}

	// NGUI's click on the map, at the pointer.
	void OnClick()
	{
		Vector2 click = Input.mousePosition;
		// At zoom 1 the reach is 30 + 300 = 330 pixels, and at zoom 0.1 it is 60.
		float reach = baseDistanceForClick + variabileDistanceForClick * zoom;
		MapPin nearest = Pins.Where(p => Shown(p) && p.Force != MapPin.ForceType.ShowAlways)
			.OrderBy(p => (Placed(p) - click).magnitude).FirstOrDefault();
		if (nearest != null && (Placed(nearest) - click).magnitude <= reach && listener != null)
			listener.SendMessage("MapSelectionChanged", nearest, SendMessageOptions.DontRequireReceiver);
	}
}
