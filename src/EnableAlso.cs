/*
 * Mirrors this component's enable and disable onto RelatedGo's active state.
 */
using UnityEngine;

public class EnableAlso : MonoBehaviour {

    public GameObject RelatedGo;

	void OnEnable () {
        RelatedGo.SetActive(true);
	}

    void OnDisable()
    {
        RelatedGo.SetActive(false);
    }
}
