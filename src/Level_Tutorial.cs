using UnityEngine;

/// <summary>
/// A tutorial level; its controls are not limited by the full-control rules.
/// </summary>
public class Level_Tutorial : Level
{
}
