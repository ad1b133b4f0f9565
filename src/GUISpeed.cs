/*
 * Shows the active state manager's Speed, divided by 0.514444 and rounded, on a GUIText or
 * TextMesh every half second. OnEnable picks one coroutine by which component is present, with
 * GUIText checked first. On the GUIText path the material also switches between red and green by
 * the active aircraft's stall margin.
 */
using UnityEngine;
using System.Collections;

public class GUISpeed : MonoBehaviour
{
	public Material GreenMaterial;
	public Material RedMaterial;	
	
	void OnEnable()
	{
		if(this.GetComponent<GUIText>()!=null)
		{
			StartCoroutine("updateValueGuiText");
			this.GetComponent<GUIText>().material = GreenMaterial;
		}
		else
		if(this.GetComponent<TextMesh>()!=null)
		{
			StartCoroutine("updateValueTextMesh");
		}
	}
	void OnDisable()
	{
		StopCoroutine("updateValueGuiText");
		StopCoroutine("updateValueTextMesh");
	}
	IEnumerator updateValueTextMesh()
	{
		while(true)
		{
			if(StateManager.ActiveStateManager!=null)
			{
			// The "{0:0}" format rounds to a whole number, so a Speed of 51.4444 shows "100".
			this.GetComponent<TextMesh>().text = string.Format("{0:0}",StateManager.ActiveStateManager.Speed/0.514444f);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
	}
	IEnumerator updateValueGuiText()
	{
		while(true)
		{	
			if(Level.ActiveLevel!=null)
			{
				// Red only while the state is INVOLO and speed is under 110% of stall speed; with
				// a stall speed of 50, it turns red below 55.
				if( (Level.ActiveLevel.ActiveAircraft.Velocita<Level.ActiveLevel.ActiveAircraft.StallSpeed*1.1f) 
					&& (Level.ActiveLevel.ActiveAircraft.Stato==eAereoState.INVOLO))
				{
					this.GetComponent<GUIText>().material = RedMaterial;
				}
				else
				{
					this.GetComponent<GUIText>().material = GreenMaterial;					
				}
			}
			if(StateManager.ActiveStateManager!=null)
				this.GetComponent<GUIText>().text = string.Format("{0:0}",StateManager.ActiveStateManager.Speed/0.514444f);
			yield return new WaitForSeconds(0.5f);
		}
	}
}
