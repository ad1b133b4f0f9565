/*
 * Empty component with no fields or methods; it adds no behaviour by itself.
 */
using UnityEngine;

public class CyvavanBezierNode : MonoBehaviour {
}
