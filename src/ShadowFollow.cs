/*
 * Keeps a downward projector shadow under the active aircraft. Awake chooses by quality setting:
 * at blob level 0 this projector is enabled. Otherwise a high-detail blob shadow is loaded from
 * Resources and aimed at the aircraft. Update still moves this object each frame either way.
 */
using UnityEngine;

public class ShadowFollow : MonoBehaviour {
    public Projector LowShadowProjector;
    public Vector3 Offset = Vector3.zero;
    public float BlobShadowHDSize = 10f;

    [HideInInspector]
    public GameObject BlobShadowHD;

    Projector projector;
    Transform shadowTarget;

    void Awake() {
        projector = gameObject.GetComponent<Projector>();

        if (QualitySet.BlobShadowLevel == 0) {
            projector.enabled = true;
        } else {
            BlobShadowHD = Instantiate(Resources.Load("Aircrafts/Shared/BlobShadowHD")) as GameObject;
            BlobShadowHD.GetComponent<CharacterShadow>().target = Level.ActiveLevel.ActiveAircraft.gameObject;
            BlobShadowHD.GetComponent<CharacterShadow>().Size = BlobShadowHDSize;
        }
    }

    // Use this for initialization
    void Start () {
        shadowTarget = Level.ActiveLevel.ActiveAircraft.transform;

        SetLowShadow(!QualitySet.RealtimeShadows);
    }

    public void SetLowShadow(bool LowShadowEnabled) {
        LowShadowProjector.enabled = false;
    }

    void Update()
    {
        // Offset is applied along this object's own axes, which still carry the rotation set on
        // the previous frame.
        transform.position = new Vector3(shadowTarget.position.x, shadowTarget.position.y, shadowTarget.position.z) + transform.forward * Offset.z + transform.up * Offset.y + transform.right * Offset.x;
        // Pitch 90 aims the projector straight down while following the aircraft's heading.
        transform.eulerAngles = new Vector3(90,shadowTarget.eulerAngles.y,0);

        // Narrows the shadow as the aircraft banks: a roll of 60 degrees gives aspect 0.5, and 90
        // degrees gives 0.
        projector.aspectRatio = Mathf.Abs(Mathf.Cos(shadowTarget.eulerAngles.z * Mathf.Deg2Rad));
    }
}
