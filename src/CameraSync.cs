/*
 * Each frame makes this object's camera copy field of view, viewport rect and render target from
 * refCamera.
 */
using UnityEngine;

public class CameraSync : MonoBehaviour
{
    public Camera refCamera;
    public int depthOffset = 1;
    
    Camera mainCamera;
    void Start()
    {
        mainCamera = GetComponent<Camera>();
    }
    void Update()
    {
        if (mainCamera != null && refCamera != null)
        {
            mainCamera.fieldOfView = refCamera.fieldOfView;
            // With the default offset of 1, this camera renders after the reference camera and so
            // over it.
            mainCamera.depth = refCamera.depth + depthOffset;
            mainCamera.rect = refCamera.rect;
            if(mainCamera.targetTexture != refCamera.targetTexture)
                mainCamera.targetTexture = refCamera.targetTexture;
        }
    }
}
