/*
 * Recolours a label and two widgets by how near a fractional position is to referencePanel,
 * leaving sfondo's height unchanged.
 */
using UnityEngine;

public class AirshowHeaderButtonPAN : MonoBehaviour {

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
		// Clamping holds lerp in 0..1, so pos 3.9 with referencePanel 1 gives 1, fully faded.
		float lerp = Mathf.Clamp01( Mathf.Abs(pos - referencePanel) / 0.9f  );
		blight.color = Color.Lerp( yellow, bianco, lerp );
		label.color = Color.Lerp( yellow, bianco_testo, lerp );
		sfondo.color = Color.Lerp( sfondo_on, sfondo_off, lerp);
	}

	public void Click () {
		// The panel index passed is this component's own referencePanel, not the current position.
		airshow.showPanel( referencePanel );
	}
}
