using UnityEngine;

/// <summary>
/// An on-screen control, registered by the level under its object's name.
/// </summary>
public class SingleControlManager : MonoBehaviour
{
}
