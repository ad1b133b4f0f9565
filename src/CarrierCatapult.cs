using UnityEngine;

/// <summary>
/// A catapult on the carrier's deck: where a launch starts and which way it points.
/// </summary>
public class CarrierCatapult : MonoBehaviour
{
}
