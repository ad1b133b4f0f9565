/*
 * Shows the distance to the current navigation ident in nautical miles once per second, on either
 * a GUIText or a TextMesh. It blanks the text when there is no navigation manager or no ident.
 */
using UnityEngine;
using System.Collections;

public class GUIDistance : MonoBehaviour 
{		
	void OnEnable () 
	{
		StartCoroutine (updateValue());	
	}
	
	IEnumerator updateValue () 
	{
		while (true)
		{
			// An empty ident means no destination, so the text is cleared instead of showing a
			// stale distance.
			if(RW_NavigationManager.instance != null && !string.IsNullOrEmpty(RW_NavigationManager.instance.CurrentIdent)) 
			{
				float dist = RW_NavigationManager.instance.NavigationState.Distance;
				
				// Dividing by 1852 turns metres into nautical miles; 3704 gives "2.0". Without a
				// GUIText, a TextMesh is assumed.
				if(this.GetComponent<GUIText>() != null) 
					this.GetComponent<GUIText>().text = string.Format("{0:0.0}", dist/1852f);
				else
					this.GetComponent<TextMesh>().text = string.Format("{0:0.0}", dist/1852f);
			}
			else if(this.GetComponent<GUIText>() != null) 
				this.GetComponent<GUIText>().text = string.Empty;
			else
				this.GetComponent<TextMesh>().text = string.Empty;
			
			yield return new WaitForSeconds(1f);
		}
	}
}
