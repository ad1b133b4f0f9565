/*
 * Fills a fixed row of schedule labels with upcoming show dates and sends menu button presses to
 * other views through the shared menu master. On init, dates are sorted by year and month, the
 * first one not before the current month is found, and the following entries fill the labels in
 * order.
 */
using UnityEngine;
using System;
using System.Linq;

public class MenuViewBlueAngels : MenuView
{
    public ScheduleDates Dates;
    public GameObject[] schedulesLabel;

    public override void InitView()
    {
        base.InitView();
        // The key year*100+month sorts by month, e.g. March 2024 becomes 202403.
        ScheduleDates.Date[] dates = Dates.dates.OrderBy(a => a.year*100 + a.month).ToArray();
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        // Stays at Length when every date is past, so no label is filled.
        int firstShowIndex = dates.Length;
        for (int i = 0; i < dates.Length; i++)
        {
            if (dates[i].year * 100 + dates[i].month >= year * 100 + month)
            {
                firstShowIndex = i;
                break;
            }
        }
        // Stops at whichever runs out first, dates or labels; labels left over keep their previous
        // text.
        for (int i = firstShowIndex; i < dates.Length && i - firstShowIndex < schedulesLabel.Length; i++)
        {
            GameObject go = schedulesLabel[i - firstShowIndex];
            go.transform.Find("date").GetComponent<UILabel>().text = dates[i].month_string + " " + dates[i].date;
            go.transform.Find("event").GetComponent<UILabel>().text = dates[i].eventname;
            go.transform.Find("location").GetComponent<UILabel>().text = dates[i].locationname;
        }
    }

    public void Aircraft()
    {
        MenuMaster.instance.LoadView("Hangar3D");
    }

    public void Schedules()
    {
        MenuMaster.instance.LoadView("Schedules");
    }

    public void Officer()
    {
        MenuMaster.instance.LoadView("Officer");
    }

    public void Home()
    {
        MenuMaster.instance.LoadView("Home");
    }
}
