/*
 * Lists scheduled event dates in a scrolling grid grouped under month headers, and mirrors them as
 * pins on the active map so list and map selection stay in step. InitView builds the rows once,
 * reloads the map pins on every open, and then selects the first date in or after the current
 * month. Selecting a row highlights it, zooms the map and moves a shared selection pin.
 * MapSelectionChanged takes a pin, finds the row holding the same ScheduleDates.Date object,
 * selects it and scrolls the list to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MenuViewSchedules : MenuView
{
    public ScheduleDates Dates;

    public UIScrollView scrollView;

    public ScheduleDateView item;

    public ScheduleMonthView monthItem;

    public UIGrid grid;

    public float panelYStart;

    public float clipStart;

    public Vector2 zoomOffset = new Vector2(0f, 0f);

    public float showElementOffset = 200f;

    private bool inited;

    private List<ScheduleDateView> schedules = new List<ScheduleDateView>();

    private ScheduleDateView lastSelected;

    private MapPin pinSelector;

    public override void InitView()
    {
        // Rows are built only on the first open; later opens reuse them but still rebuild the map
        // pins below.
        if (!this.inited)
        {
            int rowY = 0;
            int dateIndex = 0;
            int lastYear = -1;
            int lastMonth = -1;
            foreach (ScheduleDates.Date current in this.Dates.dates)
            {
                // A header is added whenever the year or month differs from the previous date, so
                // a month that reappears later in the list gets a second header.
                if (current.year != lastYear || current.month != lastMonth)
                {
                    GameObject monthRow = UnityEngine.Object.Instantiate<GameObject>(this.monthItem.gameObject);
                    monthRow.transform.parent = this.grid.transform;
                    monthRow.transform.localPosition = Vector3.zero - Vector3.up * rowY;
                    monthRow.transform.localScale = Vector3.one;
                    monthRow.GetComponent<ScheduleMonthView>().InitFromData(current);
                    // Headers take 30 units and date rows 80, stacked downward: a header followed
                    // by two dates places them at y 0, -30 and -110.
                    rowY += 30;
                    lastYear = current.year;
                    lastMonth = current.month;
                }
                // The index is incremented before use, so the first date row receives 1.
                dateIndex++;
                GameObject dateRow = UnityEngine.Object.Instantiate<GameObject>(this.item.gameObject);
                dateRow.transform.parent = this.grid.transform;
                dateRow.transform.localPosition = Vector3.zero - Vector3.up * rowY;
                dateRow.transform.localScale = Vector3.one;
                dateRow.GetComponent<ScheduleDateView>().InitFromData(current, dateIndex, rowY);
                this.schedules.Add(dateRow.GetComponent<ScheduleDateView>());
                rowY += 80;
            }
            this.inited = true;
            // The templates are hidden only after cloning, because Instantiate copies their active
            // state and earlier hiding would make every clone inactive.
            this.item.gameObject.SetActive(false);
            this.monthItem.gameObject.SetActive(false);
        }
        base.InitView();
        this.LoadDefaultMapPins();
        MapManager.ActiveMapManager.baseDistanceForClick = 30f;
        MapManager.ActiveMapManager.variabileDistanceForClick = 300f;
        this.SelectOnCurrent();
    }

    public void SelectOnCurrent()
    {
        // The key is year*100+month, so March 2024 becomes 202403 and compares correctly across
        // years. Because LINQ orderby is stable, rows within the same month keep their list order.
        ScheduleDateView[] sorted = (from a in this.schedules
                                    orderby a.date.year * 100 + a.date.month
                                    select a).ToArray<ScheduleDateView>();
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        // Falls back to the first row in list order when every date is before the current month.
        // This requires at least one date.
        ScheduleDateView target = this.schedules[0];
        for (int i = 0; i < sorted.Length; i++)
        {
            ScheduleDateView scheduleDateView = sorted[i];
            // Picks the first month at or after today's; in May 2024 (202405), a June 2024 row
            // (202406) is chosen over an April one (202404).
            if (scheduleDateView.date.year * 100 + scheduleDateView.date.month >= year * 100 + month)
            {
                target = scheduleDateView;
                break;
            }
        }
        // Selection goes through the matching map pin so that MapSelectionChanged also scrolls the
        // list. If no pin carries this date, nothing is selected.
        MapPin mapPin = (from a in MapManager.ActiveMapManager.Pins
                         where a.Waypoint == target.date
                         select a).FirstOrDefault<MapPin>();
        if (mapPin != null)
        {
            this.MapSelectionChanged(mapPin);
        }
    }

    public void LoadDefaultMapPins()
    {
        MapManager.ActiveMapManager.ClearPins();
        // The selection marker starts force-hidden at 0,0 and is switched to always shown and
        // moved only when something is selected.
        this.pinSelector = new MapPin("PINSELECTION", 0f, 0f, 0f, 0.04f, 0f, string.Empty, string.Empty, "PinSelection", 2, MapPin.ForceType.ForceHide, 0, null);
        MapManager.ActiveMapManager.Pins.Add(this.pinSelector);
        foreach (RW_City current in RW_Main.Cities)
        {
            MapManager.ActiveMapManager.Pins.Add(new MapPin(MapPin.CITY_ID_PREFIX + current.Name, current.Latitude, current.Longitude, 0f, 2f, 0f, current.Name, string.Empty, "CityBlack", 0, MapPin.ForceType.None, 0, null));
        }
        // Only the schedule pins are registered in this group manager, which is then handed to the
        // map manager; city pins are not included.
        PinFixedGroupManager pinFixedGroupManager = new PinFixedGroupManager(10, 360f);
        foreach (ScheduleDates.Date current2 in this.Dates.dates)
        {
            // The date object itself is stored as the pin's waypoint, and the selection methods
            // match pins to rows by reference on it.
            MapPin waypoint = new MapPin(current2.key, current2.Latitude, current2.Longitude, 0f, 4f, 0f, current2.key, current2.eventname, "Schedule", 1, MapPin.ForceType.DontMatchColliding, 0, current2);
            pinFixedGroupManager.Add(waypoint);
            MapManager.ActiveMapManager.Pins.Add(waypoint);
        }
        MapManager.ActiveMapManager.pinFixedGroupManager = pinFixedGroupManager;
    }

    public void selectSchedule(ScheduleDateView item)
    {
        // Keeps a single row highlighted by unselecting the previous one before selecting the new
        // one.
        if (this.lastSelected != null)
        {
            this.lastSelected.Unselect();
        }
        item.Select();
        // The zoom target is the date's location shifted by zoomOffset, with x added to latitude
        // and y added to longitude.
        MapManager.ActiveMapManager.Zoom(item.date.Latitude + this.zoomOffset.x, item.date.Longitude + this.zoomOffset.y, 0.03f);
        this.lastSelected = item;
        MapPin mapPin = (from a in MapManager.ActiveMapManager.Pins
                         where a.Waypoint == item.date
                         select a).FirstOrDefault<MapPin>();
        if (mapPin != null)
        {
            this.pinSelector.Force = MapPin.ForceType.ShowAlways;
            MapManager.ActiveMapManager.RefreshPin(this.pinSelector, mapPin.Coordinate);
        }
    }

    public void MapSelectionChanged(MapPin pin)
    {
        ScheduleDateView scheduleDateView = (from a in this.schedules
                                             where a.date == pin.Waypoint
                                             select a).FirstOrDefault<ScheduleDateView>();
        if (scheduleDateView != null)
        {
            this.selectSchedule(scheduleDateView);
            // Scroll amount is the row's y plus showElementOffset, clamped to -5757..0. A row at
            // -400 with offset 200 gives -200, and rows near the top clamp to 0.
            float scrollY = Mathf.Clamp(scheduleDateView.transform.localPosition.y + this.showElementOffset, -5757f, 0f);
            // Clip offset and scroll-view position shift by opposite amounts, which scrolls the
            // content while the visible window stays where it is.
            this.scrollView.panel.clipOffset = new Vector2(0f, this.clipStart + scrollY);
            this.scrollView.transform.localPosition = new Vector3(this.scrollView.panel.transform.localPosition.x, this.panelYStart - scrollY, 0f);
            return;
        }

        // A pin with no matching row, such as a city pin, still gets the selection marker moved
        // onto it, but no row is selected.
        this.pinSelector.Force = MapPin.ForceType.ShowAlways;
        MapManager.ActiveMapManager.RefreshPin(this.pinSelector, pin.Coordinate);
    }

    public void Home()
    {
        MenuMaster.instance.Back();
    }
}
