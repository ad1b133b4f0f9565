using UnityEngine;

/// <summary>
/// Drags the world map (4 units wide, wrapping round) and zooms its orthographic camera; tells
/// the detail overlay whether the map is moving, so it loads its tiles once the map stops.
/// </summary>
public class MapMove : MonoBehaviour
{
	public Transform map;
	public Camera cameraRef;
	public MapDetail mapDetail;
	public float minZoom = 0.05f;
	public float maxZoom = 1f;

	// NGUI drag: screen pixels to map units at the current zoom.
	void OnDrag(Vector2 delta)
	{
		Vector3 p = map.localPosition + (Vector3)(delta * (2f * cameraRef.orthographicSize / Screen.height));
		if (p.x > 2f) p.x -= 4f;
		if (p.x < -2f) p.x += 4f;
		p.y = Mathf.Clamp(p.y, -1.3125f, 1.3125f);
		map.localPosition = p;
		mapDetail.isMapMoving(true);
	}

	void OnPress(bool pressed)
	{
		if (!pressed)
			mapDetail.isMapMoving(false);
	}

	// NGUI scroll wheel: zooms in on a positive delta.
	void OnScroll(float delta)
	{
		cameraRef.orthographicSize = Mathf.Clamp(cameraRef.orthographicSize * (1f - delta), minZoom, maxZoom);
		mapDetail.isMapMoving(false);
	}
}
