/*
 * Reads the airport and city tables from Resources on first use and measures great-circle
 * distances between coordinates. Both properties call Init before returning, so any first read
 * loads the tables, and every later call returns the same lists. Each table's first row is skipped
 * as a header.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The world database: the airports read from the "World/Airports" table in Resources
/// (Ident,Name,Latitude,Longitude,Heading) and the cities from "World/Cities" (Name,Latitude,Longitude).
/// </summary>
public static class RW_Main
{
	static List<RW_Airport> airports;
	static List<RW_City> cities;

	public static List<RW_Airport> Airports
	{
		get { Init(); return airports; }
	}

	public static List<RW_City> Cities
	{
		get { Init(); return cities; }
	}

	const float EarthRadiusKm = 6371f;

	/// <summary>Loads the database once; later calls do nothing.</summary>
	public static void Init()
	{
		// Cities load in the same call, so a non-null airport list means both lists exist.
		if (airports != null)
			return;
		airports = new List<RW_Airport>();
		string[] lines = Resources.Load<TextAsset>("World/Airports").text.Replace("\r", "").Split('\n');
		// Rows with fewer than five fields, such as a trailing empty line, are skipped rather than
		// parsed.
		for (int i = 1; i < lines.Length; i++)
		{
			string[] v = lines[i].Split(',');
			if (v.Length < 5)
				continue;
			RW_Airport airport = new RW_Airport();
			airport.Ident = v[0];
			airport.Name = v[1];
			// The invariant culture keeps "45.5" readable on devices whose locale uses a decimal
			// comma.
			airport.Latitude = float.Parse(v[2], CultureInfo.InvariantCulture);
			airport.Longitude = float.Parse(v[3], CultureInfo.InvariantCulture);
			airport.Heading = float.Parse(v[4], CultureInfo.InvariantCulture);
			airports.Add(airport);
		}
		cities = new List<RW_City>();
		lines = Resources.Load<TextAsset>("World/Cities").text.Replace("\r", "").Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			string[] v = lines[i].Split(',');
			if (v.Length < 3)
				continue;
			RW_City city = new RW_City();
			city.Name = v[0];
			city.Latitude = float.Parse(v[1], CultureInfo.InvariantCulture);
			city.Longitude = float.Parse(v[2], CultureInfo.InvariantCulture);
			cities.Add(city);
		}
	}

	/// <summary>Great-circle distance in km.</summary>
	public static float Distance(float lat1, float lon1, float lat2, float lon2)
	{
		// Haversine formula: two points one degree of latitude apart on one meridian give about
		// 111 km.
		double dLat = (lat2 - lat1) * Math.PI / 180, dLon = (lon2 - lon1) * Math.PI / 180;
		double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
			Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
		return (float)(EarthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
	}
}
