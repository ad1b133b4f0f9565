using UnityEngine;

/// <summary>
/// Holds an animation of the aircraft's model (the gear, by default) at a position: 0 is the
/// start of the clip (gear extended), 1 its end. Start applies pos again.
/// </summary>
public class SetAnimation : MonoBehaviour
{
	public string clip = "gear";
	public float pos;

	public void Start()
	{
		Animation animation = GetComponent<Animation>();
		if (animation == null)
			return;
		animation[clip].normalizedTime = pos;
		animation[clip].speed = 0;
		animation.Blend(clip);
	}
}
