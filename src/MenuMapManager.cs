/*
 * Centers and zooms a square map texture on a schedule entry's coordinates and keeps a pin widget
 * over that point. initFromSchedule converts longitude and latitude to normalized map coordinates.
 * It then either places the map at once at mapSizeEnd or starts the animMap coroutine, which
 * blends size and center from the current view. Every frame, Update re-places the pin from the
 * texture's size and position and clamps the texture's offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuMapManager : MonoBehaviour
{
	public UIWidget pin;
	public UIWidget texture;
	public UILabelWriter airportTitle;
	private float longitudeNormalized;
	private float latitudeNormalized;

	private float StartlongitudeNormalized;
	private float StartlatitudeNormalized;
	private float runninglongitudeNormalized;
	private float runninglatitudeNormalized;

	public float pinMargin;
	public float mapSizeEnd=1200;
	private float mapSizeStart=450;

	private float lastStartZoom;

	public float mapZoomTime=1;
	public AnimationCurve curve;

	private ScheduleDates.Date lastdate;

	private bool animing;

	public void initFromSchedule(ScheduleDates.Date date,bool animated)
	{
		// Repeating the current date does nothing, so a running animation is not restarted.
		if (this.lastdate == date)
			return;

		this.lastdate = date;

		airportTitle.setText(string.Format("{0} {1}\n{2}\n{3}",date.month_string,date.date, date.eventname, date.locationname), true);

		// Longitude -180..180 maps to 0..1; for example, 12 degrees gives 0.5333.
		longitudeNormalized = date.Longitude/360+0.5f;

		float lat = Mathf.Sin(date.Latitude * Mathf.Deg2Rad);
		// Mercator y, which simplifies to ln((1+sin lat)/(1-sin lat))/(4π): 0 at the equator and
		// about 0.140 at 45 degrees north.
		latitudeNormalized = -(0.5f - Mathf.Log((1 + lat) / (1 - lat)) / (4 * Mathf.PI))+0.5f;
		
		Debug.LogFormat("TO: {0} {1}", longitudeNormalized, latitudeNormalized);

		// Stopping by name works because the coroutine is started with the same string.
		StopCoroutine("animMap");
		if (animated)
		{
			lastStartZoom = texture.width;
			// Recovers the current center by inverting the placement position = -coordinate ×
			// size.
			StartlongitudeNormalized = -texture.transform.localPosition.x  / texture.width;
			StartlatitudeNormalized = -texture.transform.localPosition.y / texture.height;

			// The intermediate size shrinks with distance: a 0.1 normalized jump gives 1200 - 400
			// = 800 with the default end size.
			mapSizeStart = mapSizeEnd-(new Vector2(latitudeNormalized, longitudeNormalized) - new Vector2(StartlatitudeNormalized, StartlongitudeNormalized)).magnitude * 4000;

			Debug.LogFormat("FROM: {0} {1}", StartlongitudeNormalized, StartlatitudeNormalized);
			StartCoroutine("animMap");
		}
		else
		{
			// Limits the offset to 30% of the size horizontally and 23% vertically, the same
			// limits Update enforces.
			float posX = Mathf.Clamp(-longitudeNormalized * mapSizeEnd, -mapSizeEnd * 0.3f, mapSizeEnd * 0.3f);
			float posY = Mathf.Clamp(-latitudeNormalized * mapSizeEnd, -mapSizeEnd * 0.23f, mapSizeEnd * 0.23f);

			texture.width = texture.height = (int)mapSizeEnd;
			texture.transform.localPosition = new Vector3(posX, posY, 0);
			pin.transform.localPosition = new Vector3(longitudeNormalized * texture.width, latitudeNormalized * texture.height + pinMargin, 0) + texture.transform.localPosition;

			runninglatitudeNormalized = longitudeNormalized;
			runninglongitudeNormalized = runninglongitudeNormalized;
		}

	}

	private void Update()
	{
		pin.transform.localPosition = new Vector3(longitudeNormalized * texture.width, latitudeNormalized * texture.height + pinMargin, 0)+ texture.transform.localPosition;
		float posX = Mathf.Clamp(texture.transform.localPosition.x, -texture.width* 0.3f, texture.width* 0.3f);
		float posY = Mathf.Clamp(texture.transform.localPosition.y, -texture.height * 0.23f, texture.height * 0.23f);
		texture.transform.localPosition = new Vector3(posX, posY, 0);
	}

	void OnDragStart()
	{
		Debug.Log("DRAG START");
	}

	/// <summary>
	/// Runs on unscaled real time for mapZoomTime seconds. pos drives the center and the base size,
	/// and the curve value drives the blend toward mapSizeStart.
	/// </summary>
	IEnumerator animMap()
	{
		animing = true;
		var time = Time.realtimeSinceStartup;
		float basePos = 0;

		while (basePos < 1)
		{
			basePos = Mathf.Clamp01((Time.realtimeSinceStartup - time) / mapZoomTime);
			float pos = basePos;
			float eval = curve.Evaluate(pos);

			float startP = Mathf.Lerp(lastStartZoom, mapSizeEnd, pos);
			// If the curve is 0 at both ends, the size goes from the current width to mapSizeEnd
			// and bends toward mapSizeStart in between.
			float zoom = Mathf.Lerp(startP, mapSizeStart, eval);

			texture.width = texture.height = (int)zoom;

			runninglatitudeNormalized = Mathf.Lerp(StartlatitudeNormalized, latitudeNormalized, pos);
			runninglongitudeNormalized = Mathf.Lerp(StartlongitudeNormalized, longitudeNormalized, pos);

			float posX = Mathf.Clamp(-runninglongitudeNormalized * zoom, -zoom * 0.3f, zoom * 0.3f);
			float posY = Mathf.Clamp(-runninglatitudeNormalized * zoom, -zoom * 0.23f, zoom * 0.23f);

			texture.transform.localPosition = new Vector3(posX, posY, 0);

			yield return null;
		}
		animing = false;
		yield return null;
	}
}
