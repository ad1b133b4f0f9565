/*
 * Shows or hides cockpit controls once, in Awake, according to the selected play box type, and
 * keeps the latest instance in a static field. The two click handlers forward button presses to
 * the active input manager.
 */
using UnityEngine;

public class ControlPanelManager : MonoBehaviour
{
    public GameObject Smoke;
    public GameObject ControlsWings;
    public GameObject ControlsGear;
    public GameObject[] OnlyInFS;
    public GameObject[] CompleteControls; 

    public static ControlPanelManager instance;

	// Use this for initialization
	void Awake () {
        instance = this;

        // Flight simulator and free flight hide the smoke object and activate every entry of both
        // control arrays.
        if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.FlightSimulator || Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.FreeFlight)
        {

            Smoke.SetActive(false);

            // Attiva i comandi disponibili in questa missione
            foreach (GameObject go in OnlyInFS)
            {
                go.SetActive(true);
            }


            foreach (GameObject go in CompleteControls)
            {
                go.SetActive(true);
            }


        }

        // Additive modes show smoke and hide OnlyInFS. Of CompleteControls, only objects named
        // exactly "Throttle" or "AirBrake" stay active. Any other play box type changes nothing,
        // so objects keep their scene state.
        if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Additive || Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.PlayAdditive)
        {
            
            Smoke.SetActive(true);

            // Disattiva i comandi che non sono disponibili in questa missione
            foreach (GameObject go in OnlyInFS)
            {
                go.SetActive(false);
            }


            // Disattiva i comandi che non sono disponibili in questa missione
            foreach (GameObject go in CompleteControls)
            {
                go.SetActive((go.name.Equals("Throttle") || go.name.Equals("AirBrake")));
            }
        }

      
     
        
	}

    public void RadarClick()
    {
        InputManager.ActiveInputManager.NextRadarTarget();
    }

    public void LaunchClick()
    {
        InputManager.ActiveInputManager.SetLancio();
    }
}
