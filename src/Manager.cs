using UnityEngine;

/// <summary>
/// The single object, made from the "Menu/Manager" prefab, that holds the on-screen messages and is
/// kept across scenes.
/// </summary>
public class Manager : MonoBehaviour
{
	public static Manager instance;

	public GUIMessage FooterMessage;
	public GUIMessage maneuverText;
	// The arrow pointing the player to the trail.
	public UIWidget MagneticTrailer;
	public BriefingHelpPanel BriefingHelp;
	// The camera the interface is drawn with.
	public Camera UICamera;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
