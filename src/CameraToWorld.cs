/*
 * Every frame after updates, publishes this camera's camera-to-world matrix to all shaders as
 * _Camera2World.
 */
using UnityEngine;

public class CameraToWorld : MonoBehaviour {
 
    void LateUpdate() {
        Shader.SetGlobalMatrix("_Camera2World", GetComponent<Camera>().cameraToWorldMatrix);
    }
}
