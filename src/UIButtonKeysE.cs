using UnityEngine;

/// <summary>
/// Keyboard and pad navigation between buttons: the buttons selected by up and down.
/// </summary>
public class UIButtonKeysE : MonoBehaviour
{
	public UIButtonKeysE selectOnUp;
	public UIButtonKeysE selectOnDown;
}
