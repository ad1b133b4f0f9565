/*
 * Moves the attached camera on every physics step to follow a target in one of three views, and
 * destroys its own object once the target is gone. NextMode cycles Dynamic to Fixed to Up and
 * back, and the change takes effect on the next FixedUpdate.
 */
using UnityEngine;

public class AerobaticFigureEditorCamera : MonoBehaviour
{
    public Transform target;
    public CameraMode cameraMode;

    /// <summary>
    /// 15 units up and 15 back, read in the target's local space through TransformPoint.
    /// </summary>
    public Vector3 offset = Vector3.up * 15 - Vector3.forward * 15;

    private Camera camera;

    private void Start()
    {
        camera = GetComponent<Camera>();
    }

    private void FixedUpdate()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        if (cameraMode == CameraMode.Dynamic)
        {
            camera.enabled = true;
            transform.position = Vector3.Lerp(transform.position, target.TransformPoint(offset), Time.deltaTime * 25f);
            var q = transform.rotation;
            // Needs a Rigidbody on the target, and aims at its position two seconds ahead at the
            // current velocity.
            transform.LookAt(target.position + target.GetComponent<Rigidbody>().velocity * 2);
            // Blends from the earlier rotation so the camera turns smoothly instead of snapping.
            transform.rotation = Quaternion.Lerp(q, transform.rotation, Time.deltaTime * 4);
        }
        else if (cameraMode == CameraMode.Fixed)
        {
            camera.enabled = true;
            transform.position = target.transform.position - target.transform.forward* 20;
            transform.rotation = target.rotation;
        }
        else if (cameraMode == CameraMode.Up)
        {
            camera.enabled = true;
            transform.position = target.transform.position + Vector3.up * 40;
            // Looks straight down with a fixed world heading, ignoring the target's rotation.
            transform.rotation = Quaternion.Euler(90, 0, 0);
        }
    }

    public CameraMode NextMode()
    {
        CameraMode result = CameraMode.Dynamic;

        if (cameraMode == CameraMode.Dynamic)
        {
            result = CameraMode.Fixed;
        }
        else if (cameraMode == CameraMode.Fixed)
        {
            result = CameraMode.Up;
        }
        else if (cameraMode == CameraMode.Up)
        {
            result = CameraMode.Dynamic;
        }

        cameraMode = result;
        return result;
    }

    public enum CameraMode
    {
        Dynamic, Fixed, Up
    }
}
