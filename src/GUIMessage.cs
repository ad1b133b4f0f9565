/*
 * Shows a timed message one character at a time, with an optional background and a shrinking
 * countdown bar. DisplayMessage resets the timers, wraps the text through the label and activates
 * the object. Update then reveals characters after the delay and deactivates the object once the
 * end time passes. An AudioSource on the same object plays while characters are still appearing.
 */
using UnityEngine;

public class GUIMessage : MonoBehaviour {
    public UILabel Label;
    public UISprite Background;
    public UISprite Bar;
    /// <summary>
    /// With 40 characters per second, 0.5 s after the delay shows 20 characters.
    /// </summary>
    public float CharsPerSecond = 40;

    private string messageText;
    private float timeElapsed;
    private float delay;
    /// <summary>
    /// Absolute end time measured from the call: the delay plus the given duration. When no
    /// duration is given, it is 2000, which is treated as untimed.
    /// </summary>
    private float duration;

    private float lastTime;

    /// <summary>
    /// Real time is used, so the message keeps running even when the game's time scale is changed.
    /// </summary>
    void Update() {
        float deltaTime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;

        timeElapsed += deltaTime;

        if (timeElapsed >= delay) {
            if (timeElapsed < duration) {

                if (Background != null) {
                    Background.enabled = true;
                }

                if (Bar != null) {
                    Bar.enabled = true;
                    // The bar goes from 450 to 0 across the visible window. With a delay of 1 and
                    // a duration of 5, the stored end is 6, so at 3.5 s the width is
                    // 450*(1-2.5/5)=225. Untimed messages keep the full bar.
                    if (duration < 2000) {
                        Bar.width = Mathf.FloorToInt(450 * (1 - ((timeElapsed - delay) / (duration - delay))));
                    }
                }

                int numeroLetras = messageText.Length;
                if (Mathf.FloorToInt((timeElapsed - delay) * CharsPerSecond) < numeroLetras) {
                    numeroLetras = Mathf.FloorToInt((timeElapsed - delay) * CharsPerSecond);

                    // While typing, the sound follows the Master pause flag: it starts if not
                    // paused and stops if paused.
                    if (!Master.Paused) {
                        if (!transform.GetComponent<AudioSource>().isPlaying)
                            transform.GetComponent<AudioSource>().Play();
                    } else {
                        if (transform.GetComponent<AudioSource>().isPlaying)
                            transform.GetComponent<AudioSource>().Stop();
                    }
                } else {
                    // All characters are shown, so the typing sound stops.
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

    /// <summary>
    /// Shows the message at once. A duration of zero or less is replaced by 2000, which disables
    /// the countdown bar.
    /// </summary>
    public void DisplayMessage(string messageText, float duration) {
        Debug.LogFormat("show on {0}={1}", this.gameObject.name, messageText);

        lastTime = Time.realtimeSinceStartup;
        timeElapsed = 0;
        this.delay = 0;
        this.duration = duration > 0 ? duration : 2000;

        Label.text = string.Empty;
        if (Background != null)
            Background.enabled = false;
        if (Bar != null) {
            Bar.enabled = false;
            Bar.width = 450;
        }

        // Activated before wrapping, so the label is live when it computes the line breaks.
        gameObject.SetActive(true);

        // The wrapped text, not the raw argument, becomes the text that Update reveals.
        Label.Wrap(messageText, out this.messageText);
    }

    public void DisplayMessage(string messageText, float duration, float delay) {
        Debug.LogFormat("show on {0}={1}", this.gameObject.name, messageText);

        lastTime = Time.realtimeSinceStartup;
        timeElapsed = 0;
        this.delay = delay;
        // Positive durations are shifted by the delay, so the message stays for the full duration
        // after it appears. With no duration, the end stays at 2000 regardless of the delay.
        this.duration = duration > 0 ? duration + delay : 2000;

        Label.text = string.Empty;
        if (Background != null)
            Background.enabled = false;
        if (Bar != null) {
            Bar.enabled = false;
            Bar.width = 450;
        }

        gameObject.SetActive(true);

        Label.Wrap(messageText, out this.messageText);
    }

    public void Stop() {
        Label.text = string.Empty;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// True only once the delay has passed. isProcessingAMessage is also true during the delay.
    /// </summary>
    public bool isShowing() {
        return gameObject.activeSelf && timeElapsed >= delay;
    }

    public bool isProcessingAMessage() {
        return gameObject.activeSelf;
    }
}
