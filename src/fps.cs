/*
 * Every half second writes to its GUIText the current latitude and longitude, the mean frames per
 * second and the active aircraft's pitch, roll and yaw inputs.
 */
using UnityEngine;

public class fps : MonoBehaviour {
	float updateInterval = 0.5F;

	private float accum;
	private float frames;
	private float timeleft;
	void Start () {
		if( !GetComponent<GUIText>() ) {
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
	}
	
	void Update () {
		timeleft -= Time.deltaTime;
		// Sums each frame's instantaneous rate scaled by timeScale; dividing by frames gives the
		// mean, e.g. frames of 0.0167 s at timeScale 1 average about 60.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 ) {
			if (RW_WorldManager.instance != null)
				GetComponent<GUIText>().text = string.Format("{0:0.000} {1:0.000}",RW_WorldManager.instance.CurrentLatitude,RW_WorldManager.instance.CurrentLongitude);
			else
				GetComponent<GUIText>().text = string.Empty;
			GetComponent<GUIText>().text += "\n"+(accum/frames).ToString("f0");

			if(Level.ActiveLevel != null && Level.ActiveLevel.ActiveAircraft != null)
				GetComponent<GUIText>().text += string.Format("\n{0:0.00} {1:0.00} {2:0.00}", Level.ActiveLevel.ActiveAircraft.PitchInput, Level.ActiveLevel.ActiveAircraft.RollInput, Level.ActiveLevel.ActiveAircraft.YawInput);

			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
