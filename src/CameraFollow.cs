/*
 * Keeps the camera trailing a target from behind and above, easing toward it each physics step,
 * and pulls back further while the tagged player is at or above its warp speed, showing a
 * speed-warp object aligned with the player.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public float smoothSpeed = 0.125f;

    public GameObject speedWarp;

    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        speedWarp.SetActive(false);
        offset = new Vector3(0f, 12f, -20f);
    }

    void FixedUpdate()
    {
        Vector3 desiredPosition = target.position + offset;
        // With smoothSpeed 0.125 the camera covers an eighth of the remaining gap each physics
        // step, so it lags and settles rather than snapping.
        Vector3 smoothedPosition = Vector3.LerpUnclamped(transform.position, desiredPosition, smoothSpeed);
        transform.position = smoothedPosition;
        transform.LookAt(target);
    }

    void Update()
    {
        if(player.GetComponent<Player>().speed >= player.GetComponent<Player>().warpSpeed)
        {
            speedWarp.SetActive(true);
            speedWarp.transform.rotation = player.transform.rotation;
            offset = new Vector3(0f, 12f, -35f);
        }
        else
        {
            speedWarp.SetActive(false);
            offset = new Vector3(0f, 12f, -25f);
        }
    }
}
