/*
 * Turns a text asset of airshow entries into ScheduleDates.Date records, geocoding each location
 * through a web request. Start is a coroutine that walks the rows in blocks of three (date, event
 * name, location), optionally preceded by a row holding a year tag. It waits for each geocoding
 * reply, pulls tags out of the XML with extract, and hands the records to dates only after the
 * last block.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class AirshowConverter : MonoBehaviour {

	public TextAsset import;
	public ScheduleDates dates;

	/// <summary>
	/// Records build up here and are copied into dates.dates once the loop ends.
	/// </summary>
	private List<ScheduleDates.Date> lists  = new List<ScheduleDates.Date>();

	/// <summary>
	/// {0} receives the escaped location text.
	/// </summary>
	public string url = "http://maps.google.com/maps/api/geocode/xml?address={0}&sensor=false";

	IEnumerator Start() {
		int year = 2015;
		string[] rows = import.text.Split('\n');
		// i is advanced by hand: one step for a year row, then three per entry; the bound keeps
		// rows[i+2] inside the array for a block that starts at i.
		for(int i=0;i<rows.Length-2;) {
			string yearText = extract(rows[i], "year");
			if(!string.IsNullOrEmpty(yearText)) {
				// A year row sets the year for every following entry until the next one; entries
				// before the first year row get 2015.
				year = int.Parse(yearText);
				i++;
			}
			string date = rows[i].Replace('\t', ' ').TrimEnd().TrimStart();
			// The first three characters are the month code and everything from index 4 on is the
			// day text, e.g. "MAY 23-24" gives "MAY" and "23-24"; a row shorter than four
			// characters makes Substring throw.
			string monthstr = date.Substring(0,3);
			string daystr = date.Substring(4);
			
			// A code matching none of the checks leaves the month at 1; January is read as "GEN".
			int month = 1;
			if(monthstr.Equals("GEN"))	month = 1;
			if(monthstr.Equals("FEB"))	month = 2;
			if(monthstr.Equals("MAR"))	month = 3;
			if(monthstr.Equals("APR")) 	month = 4;
			if(monthstr.Equals("MAY")) 	month = 5;
			if(monthstr.Equals("JUN")) 	month = 6;
			if(monthstr.Equals("JUL")) 	month = 7;
			if(monthstr.Equals("AUG")) 	month = 8;
			if(monthstr.Equals("SEP")) 	month = 9;
			if(monthstr.Equals("OCT")) 	month = 10;
			if(monthstr.Equals("NOV")) 	month = 11;
			if(monthstr.Equals("DEC")) 	month = 12;

			string eventName = rows[i+1].Replace('\t', ' ').TrimEnd().TrimStart();
			string location = rows[i+2].Replace('\t', ' ').TrimEnd().TrimStart();

			// The location is escaped for the geocoding query; the coroutine waits for the
			// response.
			WWW www = new WWW(string.Format(url, System.Uri.EscapeDataString(location)));
			yield return www;
			string result = www.text;

			string formattedAddress = extract(result, "formatted_address");
			string coord = extract(result, "location");
			string lat = extract(coord, "lat");
			string lon = extract(coord, "lng");

			Debug.LogFormat("{0}|{1} {2} -> {3} {4} {5}", monthstr+daystr, eventName, location, formattedAddress, lat, lon);

			ScheduleDates.Date sch = new ScheduleDates.Date();
			sch.year = year;
			sch.month = month;
			sch.month_string = monthstr;
			sch.date = daystr;

			sch.eventname = eventName;
			sch.locationname = location;
			
			// Coordinates are written with a dot; a place the geocoder did not find (extract gives
			// an empty string) stays at 0, 0.
			float.TryParse(lat, NumberStyles.Float, CultureInfo.InvariantCulture, out sch.Latitude);
			float.TryParse(lon, NumberStyles.Float, CultureInfo.InvariantCulture, out sch.Longitude);

			// uid and Ident join year, month code and day text, e.g. 2015, "MAY" and "23-24" give
			// "2015MAY23-24".
			sch.uid = sch.Ident = year+monthstr+daystr;
			sch.Type = "X";
			sch.capturename = formattedAddress;

			lists.Add(sch);

			// Waits five seconds before the next geocoding request.
			yield return new WaitForSeconds(5);

			i+=3;
		}

		dates.dates = lists.ToArray();

		yield return null;
	}

	string extract(string part, string tag) {
		int begin = part.IndexOf("<"+tag+">") + ("<"+tag+">").Length;
		int end = part.IndexOf("</"+tag+">");

		// A missing closing tag gives end = -1, below begin, so the call logs the tag with the
		// searched text and returns an empty string.
		if(end<begin) {
			Debug.LogError("Parte non trovata:"+tag+"\n"+part);
			return string.Empty;
		}

		return part.Substring(begin, end-begin);
	}
}
