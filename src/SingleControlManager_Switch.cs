/*
 * A two-state switch that shows Background when unchecked and Checkmark when checked. A click or
 * the end of a drag flips it and sends OnSwitch. The Checked setter looks up the widgets through
 * the overridable RevealWidget if Awake has not run yet.
 */
using UnityEngine;

public class SingleControlManager_Switch : SingleControlManager {
	protected UIWidget backgroundWidget;
	protected UIWidget checkmarkWidget;
			
	public bool startChecked;
	private bool _checked = true;
	
	public bool Checked {
		get{ return _checked; }
		set{
			if (backgroundWidget == null) RevealWidget();
			
			backgroundWidget.enabled     = !value;
			checkmarkWidget.enabled      =  value;
			_checked                     =  value;
		}
	}


	protected virtual void RevealWidget(){
		backgroundWidget = this.transform.FindChild ("Background").GetComponent<UIWidget> ();
		checkmarkWidget = this.transform.FindChild ("Checkmark").GetComponent<UIWidget> ();
	}

	protected override void Awake()
	{
		RevealWidget ();
		Checked = startChecked;
		base.Awake ();
	}

	//Control aspect
	public override void setAlpha (float alpha) {
		Color white = new Color(1,1,1,alpha);
		
		backgroundWidget.color = white;
		checkmarkWidget.color = white;
	}
	
	public virtual void OnSwitchClick () {
		Checked = !Checked;
		SendMessage("OnSwitch", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Ending a drag counts the same as a click.
	/// </summary>
	public virtual void OnDragEnd () {		
		OnSwitchClick();
	}
}
