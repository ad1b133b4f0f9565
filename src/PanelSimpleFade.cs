/*
 * Fades a UI panel out over timeToFade seconds, or in when inverse is set, and at the end can send
 * a named message to a target object.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class PanelSimpleFade : MonoBehaviour
{
    public float timeToFade = 1f;
    public bool autoStart = true;
        
    UIPanel panel;
    bool started = false;
    public bool inverse = false;

    public GameObject AtEndTargetObject;
    public string AtEndTargetMessage;

    void Awake()
    {
        panel = GetComponent<UIPanel>();

        panel.alpha = inverse ? 0 : 1;

        // An inverse panel stays inactive until something enables it; OnEnable then starts the
        // fade in.
        if (inverse)
            gameObject.SetActive(false);        // Ignore autoStart
    }

    void OnEnable()
    {
        if (autoStart)
            StartFade();
    }

	// Use this for initialization
	void Start()
    {
        if (autoStart)
            StartFade();
	}

    public void StartFade()
    {
        panel.alpha = inverse ? 0 : 1;
        started = true;
        startTime = Time.realtimeSinceStartup;
    }

    float startTime;

	// Update is called once per frame
	void Update()
    {
        if (!started)
            return;

        // Uses real time, so the fade also runs while Time.timeScale is zero. With timeToFade 1
        // and 0.25 s elapsed, alpha is 0.75, or 0.25 when inverse.
        float fadeSpeed = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / timeToFade);
        panel.alpha = inverse ? fadeSpeed : 1f - fadeSpeed;

        if (fadeSpeed == 1)
        {
            if (AtEndTargetObject != null && !string.IsNullOrEmpty(AtEndTargetMessage))
                AtEndTargetObject.SendMessage(AtEndTargetMessage, SendMessageOptions.DontRequireReceiver);

            started = false;
        }
    }
}
