/*
 * Keeps one child mark per navigation target tag, matched by object name. SearchTargets destroys
 * marks whose name is no longer among the tags. It then creates a mark for each enabled tag that
 * has none and passes the tag to every enabled tag's mark.
 */
using UnityEngine;
using System.Linq;

public class GUITargetMarks : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	public static GUITargetMarks instance;
	void Awake()
	{
		instance = this;
	}

	public void InitCamera()
	{
		foreach(Transform target in this.transform)
		{
			target.GetComponent<GUITargetMark>().InitCamera();
		}
	}
	public void SearchTargets()
	{
		//delete marks whose target no longer exists
		foreach(Transform target in this.transform)
		{
			// A mark survives whenever any tag of that name exists, even a disabled one.
			if(RW_NavigationManager.instance.TargetTags.Count( a => a.Name == target.name ) == 0  )
			{
				Destroy(target.gameObject);
			}
		}
		//create new targets and update
		foreach(TargetTag tt in RW_NavigationManager.instance.TargetTags.Where( a => a.enabled==true ) )
		{
			GameObject to=null;
			bool trovato=false;
			foreach(Transform target in this.transform)
			{				
				if(target.name == tt.Name )
				{
					to=target.gameObject;
					trovato =true;
					break;
				}
			}
			if( !trovato )
			{
				// New marks come from a Resources prefab and are parented here, so later searches
				// can find them by name.
				to = (GameObject) Object.Instantiate(Resources.Load("Aircrafts/Shared/TargetMark"));
				to.name = tt.Name;
				to.transform.parent =this.transform;
				to.GetComponent<GUITargetMark>().SetTargetTag(tt);
			}
			else
			{
				to.GetComponent<GUITargetMark>().SetTargetTag(tt);
			}
			
		}		
	}
	
}
