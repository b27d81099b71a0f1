/*
 * Drives a rival racer along a path at a speed that is re-rolled at random intervals, and spins it
 * in bursts. Update schedules RandomRotation two to seven seconds ahead whenever changeRotation is
 * set, and RandomRotation sets a new speed and sets that flag again, so the cycle repeats.
 * FixedUpdate advances the racer along the path by speed. Both loops halt while the tagged game
 * manager reports a pause or enemyLocked is set.
 */
using UnityEngine;
using PathCreation;

public class Enemy : MonoBehaviour
{
    public PathCreator pathCreator;

    public float speed = 5;

    public float minSpeed = 30;

    public float maxSpeed = 70;

    public GameObject playerRotate;

    public float rotationSpeed = 10;

    float previousSpeed;

    public float distanceTravelled;

    public bool enemyLocked;

    public bool changeRotation = true;

    public bool rotateEnemy = true;

    public bool stopRotationCheck;

    public float horizontal;

    public float timeMoving;

    public GameObject enemyBody;

    public float changeRotationClock;

    public float randomRotationVariable;
    // Start is called before the first frame update
    void Start()
    {
        enemyLocked = false;
        changeRotation = true;
        Random.Range(20f,180f);
    }

    // Update is called once per frame
    void Update()
    {
        if ((!GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().gamePaused) && (!enemyLocked))
        {
            if (changeRotation)
            {
                // Random.Range with ints excludes the upper bound, so the delay is 2 to 7 whole
                // seconds.
                int nextRotate = Random.Range(2,8);
                Invoke("RandomRotation", nextRotate);
                changeRotation = false;
            }

            // Flips stopRotationCheck about every 0.2 seconds, so the spin block below runs in
            // alternating windows.
            if (timeMoving < 0.2f)
            {
                timeMoving += Time.deltaTime;
            }
            else
            {
                timeMoving = 0;
                if (stopRotationCheck)
                {
                    stopRotationCheck = false;
                }
                else
                {
                    stopRotationCheck = true;
                }
            }

            if (stopRotationCheck)
            {
                if(Mathf.Sign(horizontal) == 1)
                {
                    horizontal += 0.0000000001f;
                }
                else
                {
                    horizontal -= 0.0000000001f;
                }
                
                changeRotationClock += Time.deltaTime;

                // Within each 3-second clock cycle the enemy spins only during the first second:
                // past 1 it stops, and past 3 the clock resets and spinning resumes.
                if (changeRotationClock > 3f)
                {
                    changeRotationClock = 0f;
                    rotateEnemy = true;
                }
                else if (changeRotationClock > 1f)
                {
                    rotateEnemy = false;
                }


                if (rotateEnemy)
                {
                    playerRotate.transform.Rotate(0, 3, 0);
                    enemyBody.transform.Rotate(0, 1, 0);
                }
            }
        }
    }

    void FixedUpdate()
    {
        if ((!GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().gamePaused) && (!enemyLocked))
        {
            distanceTravelled += speed * Time.fixedDeltaTime;
            this.transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, EndOfPathInstruction.Stop);
            this.transform.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, EndOfPathInstruction.Stop);
        }
    }

    public void RandomRotation()
    {
        horizontal = Random.Range(-1f, 1f);
        float newSpeed = Random.Range(minSpeed, maxSpeed);
        // Keeps each new speed at least 15 away from the previous one: with previous 40, a roll of
        // 50 becomes 65 and a roll of 30 becomes 15. On the first call previousSpeed is 0, so any
        // roll from the default 30 to 70 range is used as is.
        float speedDifference = newSpeed - previousSpeed;
        if (speedDifference < 15f && speedDifference > 0)
        {
            newSpeed += 15;
            speed = newSpeed;
            previousSpeed = newSpeed;
        }
        else if (speedDifference > -15f && speedDifference < 0)
        {
            newSpeed -= 15;
            speed = newSpeed;
            previousSpeed = newSpeed;
        }
        else
        {
            speed = newSpeed;
            previousSpeed = newSpeed;
        }
        changeRotation = true;
    }

    public void StopRotation()
    {
        rotateEnemy = false;
    }

    public void StartRotation()
    {
        rotateEnemy = true;
    }
}
