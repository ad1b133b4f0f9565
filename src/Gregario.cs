using UnityEngine;

/// <summary>
/// A wingman flying in formation: he drifts gently about his slot. During a replay the level's
/// frames don't carry him, so the replay advances him itself through UpdateReplay.
/// </summary>
public class Gregario : MonoBehaviour
{
	public float amplitude = 0.5f;
	public float period = 3f;

	Vector3 slot;
	float time;

	void Awake()
	{
		slot = transform.localPosition;
	}

	void Update()
	{
		if (!Master.Replay)
			Advance(Time.deltaTime);
	}

	public void UpdateReplay(float deltaTime)
	{
		Advance(deltaTime);
	}

	void Advance(float deltaTime)
	{
		time += deltaTime;
		float phase = 2 * Mathf.PI * time / period;
		transform.localPosition = slot + new Vector3(Mathf.Sin(phase), Mathf.Sin(phase * 0.77f), 0) * amplitude;
	}
}
