/*
 * Fades a label and two widgets from yellow toward faint white as a fractional position moves away
 * from referencePanel; Click asks airshow to show that panel.
 */
using UnityEngine;

public class AirshowHeaderButton : MonoBehaviour {

	public UILabel label;
	public UIWidget sfondo;
	public UIWidget blight;
	public int referencePanel;
	public MenuViewAirshowPAN airshow;

	private Color yellow = new Color32( 250, 212, 65, 255 );
	private Color sfondo_on = new Color32(0,53,111,35);
	private Color sfondo_off = new Color32(255,255,255,15);

	private Color bianco = new Color32(255,255,255,30);
	private Color bianco_testo = new Color32(255,255,255,40);

	public void UpdatePosition ( float pos ) {
		// Distance 0 gives lerp 0 (full yellow, sfondo_on) and 0.9 or more gives 1, so pos 2.45
		// with referencePanel 2 gives 0.5, halfway.
		float lerp = Mathf.Clamp01( Mathf.Abs(pos - referencePanel) / 0.9f  );
		blight.color = Color.Lerp( yellow, bianco, lerp );
		label.color = Color.Lerp( yellow, bianco_testo, lerp );
		sfondo.color = Color.Lerp( sfondo_on, sfondo_off, lerp);
		sfondo.height = (int) Mathf.Lerp(40f,40f, lerp );
	}

	public void Click () {
		airshow.showPanel( referencePanel );
	}
}
