/*
 * Trails a target by a fixed offset on the menu screen, moving an eighth of the remaining distance
 * per physics step at the default smoothSpeed, and keeps facing it.
 */
using UnityEngine;

public class MenuCameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public float smoothSpeed = 0.125f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        Vector3 desiredPosition = target.position + offset;
        Vector3 smoothedPosition = Vector3.LerpUnclamped(transform.position, desiredPosition, smoothSpeed);
        transform.position = smoothedPosition;
        transform.LookAt(target);
    }
}
