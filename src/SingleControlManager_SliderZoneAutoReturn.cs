using UnityEngine;

/// <summary>
/// Below ReleasePosition is the secondary (brake) zone; pressing there drives every linked slider
/// to the same value.
/// </summary>
public class SingleControlManager_SliderZoneAutoReturn : SingleControlManager_Slider {
	public float ReleasePosition = .2f;
	public float ReturnVelocity = 10;
	protected bool linked = false; //Changed by current active SingleControlManager_SliderZoneAutoReturn
	protected bool haveLinked = false;
	public SingleControlManager_SliderZoneAutoReturn[] linkedSlider;
	protected override void Update ()
	{
		if (Master.Paused)
			return;
		
		base.Update ();
		//If the control is pressed in the secondary area (brake), we change the value of the other controls
		if (isCurrentlyPressed && slider.value < ReleasePosition - .001f) {
			foreach (SingleControlManager_SliderZoneAutoReturn obj in linkedSlider) {
				obj.slider.value = slider.value;
				obj.linked = true;
			}
			haveLinked = true;
		}
		
		//If the control is released or not any more in the secondary area (brake), we stop to control the others
		if (!isCurrentlyPressed || slider.value >= ReleasePosition) {
			// haveLinked makes the release happen once, not on every frame.
			if (haveLinked){
				foreach (SingleControlManager_SliderZoneAutoReturn obj in linkedSlider) {
					obj.linked = false;
				}
				haveLinked = false;
			}
		}
		
		//reset (if control is disabled or if it is not pressed)
		if (!isCurrentlyPressed && (slider.value < ReleasePosition) && !linked) {
			slider.value = Mathf.Lerp(slider.value, ReleasePosition, Time.deltaTime * ReturnVelocity);
		}
	}

	//We give to the primary zone values between 0 and 1
	public float PrimaryZoneValue {get{
		// With ReleasePosition 0.2, a slider value of 0.6 gives a primary value of 0.5.
		// ReleasePosition 1 would divide by zero.
		return Mathf.Clamp01((slider.value - ReleasePosition)/(1-ReleasePosition));
	}
		set{slider.value = Mathf.Clamp01(value*(1-ReleasePosition) + ReleasePosition);}}
	//Secondary zone values between 1 and 0
	public float SecondaryZoneValue {get{return 1 - Mathf.Clamp01(slider.value/ReleasePosition);}}
	public void CopyState(SingleControlManager_SliderZoneAutoReturn par){
		slider.value = par.slider.value;
	}
}
