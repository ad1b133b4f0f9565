/*
 * Shows a message that types itself out one character at a time, with a looping sound while it
 * types. It hides itself when its time runs out. DisplayMessage resets the timing state, and
 * Update then advances it every frame.
 */
using UnityEngine;

public class MenuMessage : MonoBehaviour
{
	public UILabel Label;
	public UISprite Background;
	public float CharsPerSecond = 40.0f;
	
	private string messageText;
	private float timeElapsed;
	private float delay;
	private float duration;
	private float lastTime;
	
	void Update()
	{
		// Real time is used instead of Time.deltaTime, so typing continues while Time.timeScale is
		// zero.
		float dt = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		timeElapsed += dt;
		
		if (timeElapsed >= delay)
		{
			if (timeElapsed < duration)
			{
				int displayChars = messageText.Length;
				// Example: at 40 chars per second, 0.5 s after the delay gives floor(20) = 20
				// characters. Once the whole text fits, the sound stops.
				if (Mathf.FloorToInt((timeElapsed - delay) * CharsPerSecond) < displayChars)
				{
					displayChars = Mathf.FloorToInt((timeElapsed - delay) * CharsPerSecond);
					
					// While the game is paused the typing sound is stopped, but the text keeps
					// appearing.
					if (!Master.Paused)
					{
						if (!transform.GetComponent<AudioSource>().isPlaying)
							transform.GetComponent<AudioSource>().Play();
					}
					else
					{
						if (transform.GetComponent<AudioSource>().isPlaying)
							transform.GetComponent<AudioSource>().Stop();
					}
				}
				else
				{
					if (transform.GetComponent<AudioSource>().isPlaying)
						transform.GetComponent<AudioSource>().Stop();
				}
				
				if (displayChars > 0)
					Label.text = messageText.Substring(0,displayChars);
			}
			else
			{
				Label.text = string.Empty;
				gameObject.SetActive(false);
			}
		}
	}
	
	public void DisplayMessage(string messageText, float duration)
	{
		gameObject.SetActive(true);
		lastTime = Time.realtimeSinceStartup;
		timeElapsed = 0.0f;
		delay = 0.0f;
		this.messageText = messageText;
		// A duration of zero or less falls back to 2000.
		this.duration = (duration > 0f) ? duration : 2000f;
		Label.text = string.Empty;
	}
	
	public void DisplayMessage(string messageText, float duration, float delay)
	{
		gameObject.SetActive(true);
		lastTime = Time.realtimeSinceStartup;
		timeElapsed = 0.0f;
		this.delay = delay;
		this.messageText = messageText;
		// The delay is added in, so the text stays up for duration seconds after it starts typing.
		this.duration = (duration > 0f) ? (duration + delay) : 2000f;
		Label.text = string.Empty;
	}
}
