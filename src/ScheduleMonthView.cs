/*
 * Shows an entry's month name and year as one label, using Master.AppCulture and upper-casing the
 * month name.
 */
using UnityEngine;
using System;

public class ScheduleMonthView : MonoBehaviour
{
	public UILabel dateName;

	public void InitFromData(ScheduleDates.Date date)
	{
		// The DateTime constructor throws if month is outside 1 to 12.
		string monthname = string.Format(Master.AppCulture, "{0:MMMM}", new DateTime(date.year, date.month, 1)).ToUpper();
		dateName.text = string.Format(Master.AppCulture, "{0} {1}", monthname, date.year);
	}
}
