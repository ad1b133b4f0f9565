/*
 * At start, when the global quality level is under the threshold, deactivates, hides, destroys or
 * re-materials the object, depending on the chosen mode.
 */
using UnityEngine;

public class QualitySetDestroy : MonoBehaviour {
	public enum QualitySetDisableMode {
		ActiveFalse,
		MeshRender,
		Destroy,
		Material,
	}
	public QualitySetDestroy.QualitySetDisableMode disableMode;
	public Material lowerMaterial;
	public int DestroyIfQualityGlobalLevelUnder = 2;

	void Start () {
		// A level equal to the threshold keeps everything; the default 2 acts on levels 0 and 1.
		if(QualitySet.GlobalLevel < DestroyIfQualityGlobalLevelUnder) {
			if(disableMode == QualitySetDisableMode.ActiveFalse) {
				this.gameObject.SetActive(false);
            }
			if(disableMode == QualitySetDisableMode.MeshRender) {
				this.GetComponent<Renderer>().enabled = false;
            }
			if(disableMode == QualitySetDisableMode.Destroy) {
				Destroy(this.gameObject);
			}
			if(disableMode == QualitySetDisableMode.Material) {
				this.GetComponent<Renderer>().material = lowerMaterial;
            }
		}
	}
}
