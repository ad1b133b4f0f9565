/*
 * Each time it is enabled, the object keeps itself active only while
 * MenuViewBriefingInGame.goToMenu is true.
 */
using UnityEngine;

public class DisableStartButtonScript : MonoBehaviour
{

    void OnEnable()
    {
        gameObject.SetActive(MenuViewBriefingInGame.goToMenu);
    }
}
