/*
 * Projects a shadow for a given target, shifted horizontally along the sky light's direction so it
 * falls away from the sun. It does nothing while no TOD_Sky instance exists.
 */
using UnityEngine;

public class ShadowFollowOther : MonoBehaviour {
    public Transform shadowTarget;
    public Vector3 Offset = Vector3.zero;

    Projector projector;

    void Awake() {
        projector = gameObject.GetComponent<Projector>();
        projector.enabled = true;
    }

    void Update()
    {
        if (TOD_Sky.Instance != null)
        {
            // Horizontal shift is four times the light's forward x and z. Only Offset.y is used.
            transform.position = shadowTarget.position + new Vector3(TOD_Sky.Instance.Components.Light.transform.forward.x * 4, Offset.y, TOD_Sky.Instance.Components.Light.transform.forward.z * 4);
            transform.eulerAngles = new Vector3(90, shadowTarget.eulerAngles.y, 0);

            // Shadow width follows the target's roll, as |cos(roll)|.
            projector.aspectRatio = Mathf.Abs(Mathf.Cos(shadowTarget.eulerAngles.z * Mathf.Deg2Rad));
        }
    }
}
