/*
 * An asset holding an array of schedule entries. Each entry extends RW_Waypoint with calendar and
 * event text, plus a key that joins year, month_string and date.
 */
using UnityEngine;
using System;

[CreateAssetMenu]
public class ScheduleDates : ScriptableObject
{
	[Serializable]
	public class Date:RW_Waypoint
	{
		public int year;
		public int month;
		public string month_string;
		public string date;
		public string eventname;
		public string locationname;
		public string capturename;

		public string key {
			get {
				return year.ToString() + month_string + date;
			}
		}
	}

	public Date[] dates;
}
