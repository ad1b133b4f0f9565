using UnityEngine;

/// <summary>
/// A pin on the map: where it stands, the widest zoom it still shows at, its texts and sprite, the
/// layer it draws on, whether it is forced shown or hidden, and the waypoint it marks.
/// </summary>
public class MapPin
{
	public enum ForceType { None, ForceHide, ShowAlways, DontMatchColliding }

	public const string CITY_ID_PREFIX = "CITY_";

	public string ID;
	// Longitude, latitude.
	public Vector2 Coordinate;
	public float Altitude;
	public float MaxZoom;
	public float Rotation;
	public string Title;
	public string Subtitle;
	public string Sprite;
	public int Layer;
	public ForceType Force;
	public int Priority;
	public RW_Waypoint Waypoint;

	public MapPin(string id, float latitude, float longitude, float altitude, float maxZoom, float rotation, string title, string subtitle,
		string sprite, int layer, ForceType force, int priority, RW_Waypoint waypoint)
	{
		ID = id;
		Coordinate = new Vector2(longitude, latitude);
		Altitude = altitude;
		MaxZoom = maxZoom;
		Rotation = rotation;
		Title = title;
		Subtitle = subtitle;
		Sprite = sprite;
		Layer = layer;
		Force = force;
		Priority = priority;
		Waypoint = waypoint;
	}
}
