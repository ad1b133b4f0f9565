using UnityEngine;

[AddComponentMenu("")] // hide this script in the editor...
public class CharacterShadowHelper : MonoBehaviour {

	// Finds the reference of the parent CharacterShadow component
	private CharacterShadow shadow;
	
	void Start () {
		// Expects to sit on a direct child of the CharacterShadow object.
		shadow = transform.parent.GetComponent(typeof(CharacterShadow)) as CharacterShadow;
	}
}
