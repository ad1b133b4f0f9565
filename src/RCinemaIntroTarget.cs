using UnityEngine;

public class RCinemaIntroTarget : MonoBehaviour {
	public string name;
	// Use this for initialization
	void Start () {
		// Registration needs RCinemaIntro.instance to be set already, which happens in its Awake.
		RCinemaIntro.instance.Targets.Add(this);
	}
}
