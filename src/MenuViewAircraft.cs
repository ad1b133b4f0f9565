/*
 * Aircraft detail view. It resets the rotating display, fills in the labels from
 * Master.SelectedAircraftItem and places the selected aircraft's menu model under its matching
 * slot.
 */
using UnityEngine;

public class MenuViewAircraft : MenuView
{
	public UILabel LblAircraftTitle;
	public UILabel LblAircraftDetails;
	public GameObject[] Aircrafts;

	private GameObject aircraft;

	public override void InitView()
	{
		base.InitView();
		
		// The rotation is reset before the fixed 90° yaw is applied.
		Main.GetComponentInChildren<RotateAR1>().Reset();
		Main.GetComponentInChildren<RotateAR1>().transform.localEulerAngles = new Vector3(0f, 90f, 0f);
		
		AircraftItem att = Master.SelectedAircraftItem;
		LblAircraftTitle.text = att.Name;
		LblAircraftDetails.text = att.Details;

		Debug.Log(string.Format("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! Aircrafts/{0}/AircraftMenu", Master.Aircraft));

		// Each slot whose name matches Master.Aircraft gets its own instance. The aircraft field
		// keeps only the last one created.
		foreach (GameObject a in Aircrafts)
		{
			if (a.name == Master.Aircraft)
			{
				Debug.Log(string.Format("Aircrafts/{0}/AircraftMenu", Master.Aircraft));
				aircraft = (GameObject)Instantiate(Resources.Load(string.Format("Aircrafts/{0}/AircraftMenu", Master.Aircraft)));
				aircraft.transform.parent = a.transform;
				aircraft.transform.localPosition = Vector3.zero;
				aircraft.transform.localEulerAngles = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// The spawned model is destroyed before going Home, so it does not stay in the scene.
	/// </summary>
	public void Home()
	{
		if (aircraft != null)
			Destroy(aircraft);
			
		MenuMaster.instance.LoadView("Home");
	}
}
