/*
 * The base for engine dials. Subclasses override getTargetValue with a 0..1 reading. The shown
 * amount eases toward it and drives the sprite colour, fill and rotation.
 */
using UnityEngine;

public class GUI_Engine_Display : MonoBehaviour {

	private const float baseRotation = 80;
	private const float baseFiller = 0.03f;
	
	private const float totalRotation = -170;
	private const float totalFiller = 0.47f;
	
	public Gradient gradient;
	public int engineIndex = 0;
	
	private UISprite sprite;
	
	private float currentAmount = 0;
	
	void Awake () {
		sprite = GetComponent<UISprite>();
	}
	
	void OnEnable(){
		currentAmount = getTargetValue();
		setGraphics();
	}
	
	public virtual float getTargetValue(){
		return 0.0f;
	}
	
	void Update () {
		
		float newAmount = getTargetValue();
		
		// The lerp eases by Time.deltaTime each frame and snaps once within 0.01. After that the
		// values match, and redrawing stops until the reading changes.
		if(currentAmount != newAmount){
			
			currentAmount = Mathf.Lerp(currentAmount, newAmount, Time.deltaTime);
			
			if(Mathf.Abs(currentAmount - newAmount) < 0.01f){
				currentAmount = newAmount;
			}
			
			setGraphics();
			
		}
		
	}
	
	/// <summary>
	/// Example: amount 0 gives fill 0.03 and rotation 80. Amount 1 gives fill 0.5 and rotation -90.
	/// Amount 0.5 gives fill 0.265 and rotation -5.
	/// </summary>
	void setGraphics(){
		sprite.color = gradient.Evaluate(currentAmount);
		sprite.fillAmount = baseFiller + totalFiller * currentAmount;
		transform.localEulerAngles = Vector3.forward * (baseRotation + totalRotation * currentAmount);
	}
	
}
