using UnityEngine;

/// <summary>
/// The on-screen mark of a target tag: placed where the main camera sees the target, hidden while
/// the target is behind it, and labelled with its name and distance in nautical miles.
/// </summary>
public class GUITargetMark : MonoBehaviour
{
	public UILabel label;
	public UIWidget mark;

	Camera cam;
	TargetTag target;

	public void InitCamera()
	{
		cam = Level.ActiveLevel.MainCamera.GetComponent<Camera>();
	}

	public void SetTargetTag(TargetTag tag)
	{
		target = tag;
		if (cam == null)
			InitCamera();
	}

	void Update()
	{
		if (target == null || cam == null)
			return;
		Vector3 screen = cam.WorldToScreenPoint(target.transform.position);
		mark.enabled = screen.z > 0;
		transform.localPosition = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0);
		float distance = Vector3.Distance(target.transform.position, Level.ActiveLevel.ActiveAircraft.transform.position);
		label.text = string.Format(Master.AppCulture, "{0} {1:0.0}", target.Name, distance / 1852f);
	}
}
