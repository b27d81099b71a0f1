/*
 * Moves a menu model along a path at a constant speed and spins it in timed bursts.
 */
using UnityEngine;
using PathCreation;

public class MenuPlayer : MonoBehaviour
{
    public PathCreator pathCreator;

    public float speed = 5;

    public float distanceTravelled;

    public GameObject player;

    public GameObject playerBody;

    public float timer;

    private bool rotationStart;

    public float timerUpperLimit;

    // Start is called before the first frame update
    void Start()
    {
    }

    void FixedUpdate()
    {
        distanceTravelled += speed * Time.fixedDeltaTime;
        this.transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, EndOfPathInstruction.Stop);
        // EndOfPathInstruction.Stop holds the model at the path end once the distance passes the
        // path length.
        this.transform.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, EndOfPathInstruction.Stop);
    }

    void Update()
    {
        timer += Time.deltaTime;

        // Spins during the first second of each cycle of timerUpperLimit seconds. If
        // timerUpperLimit is under 1, the timer resets before the spin can switch off, so it spins
        // without stopping.
        if(timer > timerUpperLimit)
        {
            timer = 0;
            rotationStart = true;
        }
        else if(timer > 1f)
        {
            rotationStart = false;
        }


        if (rotationStart)
        {
            player.transform.Rotate(0,2.0f,0);
            playerBody.transform.Rotate(0,0.5f,0);
        }
    }
}
