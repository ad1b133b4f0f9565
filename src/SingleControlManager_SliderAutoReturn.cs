using UnityEngine;
//Manages a slider with a releasePosition but does not affects the
//Sterring. Usefull for a gear or throttle-like control.
public class SingleControlManager_SliderAutoReturn : SingleControlManager_Slider {
	public float ReleasePosition;
	public float ReturnVelocity = 5;
	protected override void Update ()
	{
		if (Master.Paused)
			return;
		
		base.Update ();
		//If control is just (dis)-activated, we reset its value
		if ((slider.enabled == false) && (slider.value != ReleasePosition)) {
			slider.value = ReleasePosition;
			gameObject.SendMessage("OnSliderChange", SendMessageOptions.DontRequireReceiver);
		}
		
		//reset  if control is disabled or if it is not pressed
		if (!isCurrentlyPressed && (slider.value != ReleasePosition))
			slider.value = Mathf.Lerp(slider.value,ReleasePosition, Time.deltaTime*ReturnVelocity);
	}
}
