/*
 * Same typewriter logic as the main message panel, without the background or bar. The text is
 * stored as given, with no wrapping. Update computes the number of visible characters from the
 * real time elapsed since the delay, plays the AudioSource while typing unless paused, and hides
 * the object at the end time.
 */
using UnityEngine;

public class GUIMessageIntro : MonoBehaviour {
    public UILabel Label;
    public float CharsPerSecond = 40;
    private string messageText;
    private float timeElapsed;
    private float delay;
    private float duration;
    private float lastTime;

    void Update() {
        float deltaTime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;

        // Uses real time, so a changed time scale does not stall the intro text.
        timeElapsed += deltaTime;

        if (timeElapsed >= delay) {
            if (timeElapsed < duration) {
                int numeroLetras = messageText.Length;
                // The floor of the seconds since the delay times the rate, capped at the text
                // length; at 40 characters per second, 0.25 s gives 10.
                if (Mathf.FloorToInt((timeElapsed - delay) * CharsPerSecond) < numeroLetras) {
                    numeroLetras = Mathf.FloorToInt((timeElapsed - delay) * CharsPerSecond);

                    if (!Master.Paused) {
                        if (!transform.GetComponent<AudioSource>().isPlaying)
                            transform.GetComponent<AudioSource>().Play();
                    } else {
                        if (transform.GetComponent<AudioSource>().isPlaying)
                            transform.GetComponent<AudioSource>().Stop();
                    }
                } else {
                    if (transform.GetComponent<AudioSource>().isPlaying)
                        transform.GetComponent<AudioSource>().Stop();
                }

                if (numeroLetras > 0)
                    Label.text = messageText.Substring(0, numeroLetras);
            } else {
                Label.text = string.Empty;
                gameObject.SetActive(false);
            }
        }
    }

    public void DisplayMessage(string messageText, float duration) {
        lastTime = Time.realtimeSinceStartup;
        timeElapsed = 0;
        delay = 0;
        // Stored unwrapped, so line breaks come only from the label itself.
        this.messageText = messageText;
        this.duration = duration > 0 ? duration : 2000;

        Label.text = string.Empty;
        gameObject.SetActive(true);
    }

    public void DisplayMessage(string messageText, float duration, float delay) {
        lastTime = Time.realtimeSinceStartup;
        timeElapsed = 0;
        this.delay = delay;
        this.messageText = messageText;
        // A positive duration counts from the end of the delay; zero or less gives the fixed 2000.
        this.duration = duration > 0 ? duration + delay : 2000;

        Label.text = string.Empty;
        gameObject.SetActive(true);
    }

    public void Stop() {
        Label.text = string.Empty;
        gameObject.SetActive(false);
    }
}
