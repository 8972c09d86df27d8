using UnityEngine;

/// <summary>
/// Follows target with clamping; a newer instance destroys the previous one's game object.
/// </summary>
public class CameraCtrl : MonoBehaviour
{
    public static CameraCtrl instance;
    public Transform target;
    public Vector2 offset;
    public float smoothSpeed = 0.2f;
    public Vector2 minPosition = new Vector2(-1000, -1000);
    public Vector2 maxPosition = new Vector2(1000, 1000);

    void Start()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }


    void LateUpdate()
    {
        if (target == null)
            return; // if there is no target, don't do anything
        // add the offset to the position of the tracked object
        Vector3 targetPos = target.position + new Vector3(offset.x, offset.y, -10);
        // Clamp the camera position within the specified bounds
        targetPos.x = Mathf.Clamp(targetPos.x, minPosition.x, maxPosition.x);
        targetPos.y = Mathf.Clamp(targetPos.y, minPosition.y, maxPosition.y);

        // if the camera is not already at the target position
        if (Vector2.Distance(transform.position, targetPos) > 0.01f)
        {
            // calculate the speed of the camera from the distance between the camera and the target
            float speed = Vector2.Distance(transform.position, targetPos) * Time.deltaTime;
            // set min speed
            speed = Mathf.Max(speed, smoothSpeed);
            // smoothly interpolate from current position to target position
            transform.position = Vector2.MoveTowards(transform.position, targetPos, speed);
            // assign z coordinate to the camera
            transform.position = new Vector3(transform.position.x, transform.position.y, -10);
        }
    }
}
