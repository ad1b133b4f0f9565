/*
 * Writes "distribution-build" into the attached UILabel once, at start.
 */
using UnityEngine;

public class DynamicBuildCodeNGUILabel : MonoBehaviour {

	void Start () {
		GetComponent<UILabel>().text = DynamicBuildCode.DistributionCode + "-" + DynamicBuildCode.BuildCode;
	}
}
