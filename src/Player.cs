/*
 * Moves the player along a path while mouse movement spins the player model, both only while the
 * game manager is not paused and playerLocked is clear. FixedUpdate raises speed by 5 at most once
 * every 5 seconds, using the speedChange flag and SpeedChangeMethod, and moves along the path by
 * speed.
 */
using UnityEngine;
using PathCreation;

public class Player : MonoBehaviour
{
    public PathCreator pathCreator;

    public float minSpeed = 30;

    public float maxSpeed = 65;

    public float speed = 5;

    public float warpSpeed = 55;

    public GameObject playerRotate;

    public float rotationSpeed = 10;

    float distanceTravelled;

    public bool playerLocked;

    public bool speedChange;

    public GameObject playerBody;

    // Start is called before the first frame update
    void Start()
    {
        playerLocked = false;
        speedChange = true;
    }

    // Update is called once per frame
    void Update()
    {
        if ((!GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().gamePaused) && (!playerLocked))
        {
            float horizontal = Input.GetAxis("Mouse X");
            playerRotate.transform.Rotate(0, horizontal * rotationSpeed, 0);
            playerBody.transform.Rotate(0,horizontal * rotationSpeed,0);
        }
    }

    void FixedUpdate()
    {
        if ((!GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().gamePaused) && (!playerLocked))
        {
            if (speed < maxSpeed)
            {
                if (speedChange == true)
                {
                    speed += 5;
                    speedChange = false;
                    Invoke("SpeedChangeMethod", 5f);
                }
            }
            else
            {
                // Once speed reaches maxSpeed it is dropped to maxSpeed - 1, so 65 becomes 64. The
                // next +5 step then overshoots to 69 for one physics step before being pulled
                // back.
                speed = maxSpeed - 1;
            }
            distanceTravelled += speed * Time.fixedDeltaTime;
            this.transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, EndOfPathInstruction.Stop);
            this.transform.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, EndOfPathInstruction.Stop);
        }
    }

    public void SpeedChangeMethod()
    {
        speedChange = true;
    }
}
