/*
 * Keeps one object named iAD across scene loads; its banner and interstitial methods have empty
 * bodies.
 */
using UnityEngine;


public class iAD : MonoBehaviour {
	void Awake() {
		gameObject.name = "iAD";
		DontDestroyOnLoad(this);
	}
	
	public void LoadBanner() {
		
	}
	
	public void LoadInterstitial() {

	}

	public void LoadInterstitialMenu() {
		
	}

	public void HideBanner() {
	}
}
