/*
 * Holds a longitude and latitude in degrees and converts them to and from a grid of 64 columns and
 * Mercator-style rows, with great-circle distance and bearing, an area rectangle and text formats.
 */
using System;
using UnityEngine;

[Serializable]
public class RW_Coordinate {
	public float Latitude;
	public float Longitude;

	public RW_Coordinate() { }

	public RW_Coordinate(Vector2 coordinate) {
		Coordinate = coordinate;
	}
	
	public RW_Coordinate(float _Longitude, float _Latitude) {
		Longitude = _Longitude;
		Latitude = _Latitude;
	}

	/// <summary>
	/// Gives the cell's corner coordinate: cell (0, 21) maps to longitude -180 and latitude 0,
	/// since adjusted becomes 0.
	/// </summary>
	public RW_Coordinate(int quadroX, int quadroY) {
		Longitude = quadroX * 5.625f - 180f;
		double adjusted = (quadroY * 256) - 5376;
		double y = Math.Tanh(adjusted / 2607.594515054685);
		Latitude = Mathf.Asin((float)y) * 180f / Mathf.PI;
	}

	public Vector2 Coordinate {
		get { return new Vector2(Longitude, Latitude); }

		set {
			Longitude = value.x;
			Latitude = value.y;
		}
	}

	/// <summary>
	/// Latitude comes first here, unlike Coordinate; ToDecimalGradeString differs only by the space
	/// after the comma.
	/// </summary>
	public override string ToString() {
        return string.Format("{0:0.0000},{1:0.0000}", Latitude, Longitude);
    }

	public string ToDecimalGradeString() {
		return string.Format("{0:0.0000}, {1:0.0000}", Latitude, Longitude);
	}
	
	//Quadro x = 0 => 180W
	public int QuadroX {
		get {
			return (int)((Longitude + 180f) / 5.625f);
		}
	}

	/// <summary>
	/// Inverts the latitude formula of the (int, int) constructor, truncating toward zero.
	/// </summary>
	public int QuadroY {
		get {
			return (int)((5376 + 2607.5945f * Mathf.Log((1f + Mathf.Sin(Latitude * Mathf.Deg2Rad)) / Mathf.Cos(Latitude * Mathf.Deg2Rad))) / 256f);
		}
	}

	public float Distance {
		get {
			// Returns 100000 when no world manager exists.
			if (RW_WorldManager.instance == null)
				return 100000;
			else
				return RW_Main.Distance(Latitude, Longitude, RW_WorldManager.instance.CurrentLatitude, RW_WorldManager.instance.CurrentLongitude);
		}
	}

	/// <summary>
	/// Rect x is longitude and y latitude, with the smaller values as the corner.
	/// </summary>
	public static Rect GetArea(RW_Coordinate start, RW_Coordinate end) {
		float width = Mathf.Abs(start.Longitude - end.Longitude);
		float height = Mathf.Abs(start.Latitude - end.Latitude);
		return new Rect(Mathf.Min(start.Longitude, end.Longitude), Mathf.Min(start.Latitude, end.Latitude), width, height);
    }

	/// <summary>
	/// Initial great-circle bearing in degrees, from -180 to 180, with 0 for north.
	/// </summary>
	public static float TargetHeading(RW_Coordinate from, RW_Coordinate to) {
        float fLat = from.Coordinate.y * Mathf.Deg2Rad;
		float tLat = to.Coordinate.y * Mathf.Deg2Rad;
		float fLong = from.Coordinate.x * Mathf.Deg2Rad;
		float tLong = to.Coordinate.x * Mathf.Deg2Rad;
		float y = Mathf.Sin(tLong - fLong) * Mathf.Cos(tLat);
		float x = Mathf.Cos(fLat) * Mathf.Sin(tLat) - Mathf.Sin(fLat) * Mathf.Cos(tLat) * Mathf.Cos(tLong - fLong);
		return Mathf.Atan2(y, x) * Mathf.Rad2Deg;
    }

	/// <summary>
	/// Zero gives S or W; (-33.9, 18.4) gives "33.9S 18.4E".
	/// </summary>
	public static string FormatCoordinate(float Latitude, float Longitude) {
		string latstr = string.Empty;
		string lonstr = string.Empty;
		if(Latitude > 0)
			latstr = string.Format(Master.SysCulture, "{0:0.0}N", Mathf.Abs(Latitude));
		else
			latstr = string.Format(Master.SysCulture, "{0:0.0}S", Mathf.Abs(Latitude));
		if(Longitude > 0)
			lonstr = string.Format(Master.SysCulture, "{0:0.0}E", Mathf.Abs(Longitude));
		else
			lonstr = string.Format(Master.SysCulture, "{0:0.0}W", Mathf.Abs(Longitude));

		return string.Format("{0} {1}", latstr, lonstr);
	}

	/// <summary>
	/// Haversine distance in kilometres; subtraction order does not change the result.
	/// </summary>
	public static float operator - (RW_Coordinate start, RW_Coordinate end) {
		float R = 6371; // Radius of the earth in km
		float lat1 = start.Coordinate.y * Mathf.Deg2Rad;
		float lat2 = end.Coordinate.y * Mathf.Deg2Rad;
		float dLat = (end.Coordinate.y - start.Coordinate.y) * Mathf.Deg2Rad;
		float dLon = (end.Coordinate.x - start.Coordinate.x) * Mathf.Deg2Rad;
		float a =
			Mathf.Sin(dLat/2) * Mathf.Sin(dLat/2) +
			Mathf.Cos(lat1) * Mathf.Cos(lat2) *
				Mathf.Sin(dLon/2) * Mathf.Sin(dLon/2)
		; 
		float c = 2 * Mathf.Atan2(Mathf.Sqrt(a), Mathf.Sqrt(1-a)); 
		float d = R * c; // Distance in km
		return d;
    }
}
