/*
 * On start, frees unused assets, forces a garbage collection and loads the menu scene.
 */
using UnityEngine;

public class back : MonoBehaviour {

	void Start () {
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Application.LoadLevel(Master.SceneMenu);
	}

}
