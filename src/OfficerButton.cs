/*
 * Tints a menu button by how far the menu position is from the panel this button stands for, and
 * shows that panel on click.
 */
using UnityEngine;

public class OfficerButton : MonoBehaviour {

	public UIWidget sfondo;
	public UIWidget blight;
	public int referencePanel;

	public MenuViewOfficer officerMenu;
	Color yellow = new Color32(255,246,0,255);
	Color sfondo_on= new Color32(0,53,111,35) ;
	Color sfondo_off= new Color32(255,255,255,15);
	Color bianco = new Color32(255, 255, 255,30);

	Color bianco_spento = new Color32(0, 204, 255, 255);
	Color green= new Color32(0,255,2,255);
	Color grey= new Color32(0,0,0,127);

	public void UpdatePosition(float pos) {	
		// The distance is scaled so that 0.9 units gives the full fade: pos 2.45 with
		// referencePanel 2 gives 0.5, halfway between the two colours.
		float remap = Mathf.Clamp01(Mathf.Abs(pos - referencePanel) / (900.0f/1000.0f)); 
		this.blight.color = Color.Lerp(green, grey, remap);
		this.sfondo.color= Color.Lerp(sfondo_on, sfondo_off, remap);

	}

	public void Click() {
		officerMenu.showPanel(referencePanel);
	}

}
