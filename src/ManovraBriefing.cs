/*
 * Loops a sequence: enabling sets the global time scale, clears child live strips and starts
 * RSequencerManager; disabling restores scale 1.
 */
using UnityEngine;

public class ManovraBriefing : MonoBehaviour {

	public string id;
	public string title;
	public string areaTitle;
	[TextArea(3,10)]
	public string Description;

	private LiveStripRender[] liveStripRenders;
	public float timescale = 1;

	void OnEnable () {
		liveStripRenders = gameObject.GetComponentsInChildren<LiveStripRender>();
		Time.timeScale = timescale;
		Play();
	}

	void Play(){
		foreach (var item in liveStripRenders) {
			item.Clear();
		}
		
		GetComponent<RSequencerManager>().Play();
	}
	
	void SequenceEnded(){
		// Invoke counts scaled time, so this delay is about one real second.
		Invoke("Play", timescale);
	}
	
	void OnDisable() {
		Time.timeScale = 1;
		CancelInvoke("Play");
		GetComponent<RSequencerManager>().Stop();
	}
	
}
