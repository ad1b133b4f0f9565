/*
 * Pools the children present at Awake: releasing one deactivates it, and acquiring reactivates the
 * first inactive child at the given pose, or returns null when every child is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviour {

	List<GameObject> list = new List<GameObject>();

	void Awake () {
		foreach(Transform transf in transform) {
			list.Add(transf.gameObject);
		}
	}
	
	/// <summary>
	/// Objects outside the pool are left untouched and give false.
	/// </summary>
	public bool PoolDestroy(GameObject go) {
		if(list.Contains(go))
		{
			go.SetActive(false);
			return true;
		}
		return false;
	}

	public GameObject PoolInstantiate(Vector3 position, Quaternion rotation) {
	
		foreach(GameObject go in list) {
			if(go != null && !go.activeSelf) {
				go.SetActive(true);
				go.transform.position = position;
				go.transform.rotation= rotation;
				return go;
			}
		}
		return null;
	}
}
