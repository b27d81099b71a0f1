/*
 * Lays out a course along Z: index 0 gets the starting-point prefab, the last index the final
 * point, the one before it the finish line, and every index between gets a random obstacle, with
 * an island beside each even-indexed obstacle. On a fresh run the count is scaled by the saved
 * difficulty, and the positions and obstacle choices are written to PlayerPrefs. When the
 * "Restart" pref is 1, the saved layout is read back and rebuilt instead. The spawned transforms
 * then become the waypoints of the "Spline 1" path, and a second later the road mesh is built
 * along it.
 */
using PathCreation;
using UnityEngine;

public class PointsGeneration : MonoBehaviour
{
    public GameObject[] obstacles;

    /// <summary>
    /// Total number of points, counting the start, finish line and final point as well as the
    /// obstacles, so it must be at least 3 for the obstacle-index array to get a valid size.
    /// </summary>
    public int numberOfObstacles = 8;
    public float distanceBetweeenObstaclesInZAxis = 10f;
    /// <summary>
    /// On a fresh run each point adds its random Z step to this running value, so its starting
    /// value offsets the whole course; on a restart it is overwritten from the saved points.
    /// </summary>
    public float currentDistanceInZAxis=10f;
    /// <summary>
    /// This and the X field are overwritten with each point's absolute coordinate, so after Start
    /// they hold the last point's values.
    /// </summary>
    public float currentDistanceInYAxis = 10f;
    public float currentDistanceInXAxis = 10f;


    public GameObject startingPoint;
    public GameObject finalPoint;

    /// <summary>
    /// Each range array is read as [min, max] by Unity's integer Random.Range, so max is exclusive
    /// and each array needs at least two elements.
    /// </summary>
    public int[] rangex;
    public int[] rangeY;
    public int[] rangeZ;

    public GameObject finishLine;

    public GameObject island;
    public float distanceFromObstacles = 100f;

    public int restartInt;

    /// <summary>
    /// Spawned point transforms in course order, handed to the path generator as its waypoints.
    /// </summary>
    Transform[] allObstacles;

    public float finishLinePosition;

    // Start is called before the first frame update
    void Start()
    {
        // A value of 1 means rebuild the saved layout; any other value, including a missing key
        // read as 0, generates a new one.
        restartInt = PlayerPrefs.GetInt("Restart");
        if (restartInt == 1)
        {
            // The saved count was already multiplied by difficulty when stored, so it is used as
            // is; the inspector value only applies when no count was saved.
            numberOfObstacles = PlayerPrefs.GetInt("NumberOfObstacles", numberOfObstacles);
            allObstacles = new Transform[numberOfObstacles];
            // The saved arrays come from the fresh run that stored them with this same count.
            Vector3[] points = PlayerPrefsX.GetVector3Array("Points");
            int[] obstacleNumber = PlayerPrefsX.GetIntArray("Obstacle Number");
            // Each index picks its prefab by position: 0 is the start, the last is the final
            // point, the one before last is the finish line, and the rest are obstacles.
            for (int i = 0; i < numberOfObstacles; i++)
            {
                if (i == 0)
                {

                    int xPosition = Random.Range(rangex[0], rangex[1]);
                    int yPosition = Random.Range(rangeY[0], rangeY[1]);

                    int zPosition = Random.Range(rangeZ[0], rangeZ[1]);



                    currentDistanceInZAxis = points[i].z;
                    currentDistanceInYAxis = points[i].y;


                    currentDistanceInXAxis = points[i].x;

                    GameObject newObject =
                        Instantiate(startingPoint,
                        new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis),
                        Quaternion.identity
                        );

                    allObstacles[i] = newObject.transform;
                }
                else if (i == numberOfObstacles - 1)
                {


                    int xPosition = Random.Range(rangex[0], rangex[1]);
                    int yPosition = Random.Range(rangeY[0], rangeY[1]);

                    int zPosition = Random.Range(rangeZ[0], rangeZ[1]);



                    currentDistanceInZAxis = points[i].z;
                    currentDistanceInYAxis = points[i].y;


                    currentDistanceInXAxis = points[i].x;

                    GameObject newObject =
                        Instantiate(finalPoint,
                        new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis),
                        Quaternion.identity
                        );

                    allObstacles[i] = newObject.transform;
                }
                else if (i == numberOfObstacles - 2)
                {

                    int xPosition = Random.Range(rangex[0], rangex[1]);
                    int yPosition = Random.Range(rangeY[0], rangeY[1]);

                    int zPosition = Random.Range(rangeZ[0], rangeZ[1]);



                    currentDistanceInZAxis = points[i].z;
                    currentDistanceInYAxis = points[i].y;


                    currentDistanceInXAxis = points[i].x;

                    GameObject newObject =
                        Instantiate(finishLine,
                        new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis),
                        Quaternion.identity
                        );

                    allObstacles[i] = newObject.transform;

                    finishLinePosition = newObject.transform.position.z;
                }
                else
                {

                    int xPosition = Random.Range(rangex[0], rangex[1]);
                    int yPosition = Random.Range(rangeY[0], rangeY[1]);

                    int zPosition = Random.Range(rangeZ[0], rangeZ[1]);



                    currentDistanceInZAxis = points[i].z;
                    currentDistanceInYAxis = points[i].y;


                    currentDistanceInXAxis = points[i].x;
                    // Obstacle choices are stored from slot 0 while obstacles start at point 1,
                    // hence the shift by one.
                    int num = obstacleNumber[i - 1];
                    GameObject newObject =
                        Instantiate(obstacles[num],
                        new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis),
                        Quaternion.identity
                        );

                    allObstacles[i] = newObject.transform;

                    int islandPosition = Random.Range(0, 2);
                    int mul = -1;
                    int isWhichSide = 1;
                    if (i % 2 == 0)
                    {
                        isWhichSide = 1;
                    }
                    else
                    {
                        isWhichSide = 0;
                    }

                    if (isWhichSide == 1)
                    {
                        mul *= -1;
                        Instantiate(island,
                            new Vector3(
                            currentDistanceInXAxis + (distanceFromObstacles * mul),
                            10f,
                            currentDistanceInZAxis),
                            Quaternion.identity
                            );
                    }
                }
            }
        }
        else
        {
            // The inspector count is scaled by the saved difficulty (1 if unset); for example 8
            // points at difficulty 2 become 16: a start at 0, obstacles at 1 to 13, the finish
            // line at 14 and the final point at 15.
            numberOfObstacles = numberOfObstacles * PlayerPrefs.GetInt("Difficulty", 1);
            PlayerPrefs.SetInt("NumberOfObstacles", numberOfObstacles);
            allObstacles = new Transform[numberOfObstacles];
            Vector3[] points = new Vector3[numberOfObstacles];
            // One slot per obstacle: 16 points leave 13 slots, filled as obstacleNumber[i - 1] for
            // i from 1 to 13.
            int[] obstacleNumber = new int[numberOfObstacles - 3];
            for (int i = 0; i < numberOfObstacles; i++)
            {
                if (i == 0)
                {

                    int xPosition = Random.Range(rangex[0], rangex[1]);
                    int yPosition = Random.Range(rangeY[0], rangeY[1]);

                    int zPosition = Random.Range(rangeZ[0], rangeZ[1]);


                    // Z accumulates, so with positive rangeZ the course only moves forward; from
                    // the default 10 with draws of 25 and 30, the first two points sit at Z 35 and
                    // 65.
                    currentDistanceInZAxis += zPosition;
                    // Y and X are fresh absolute draws for each point, not offsets from the
                    // previous one.
                    currentDistanceInYAxis = yPosition;


                    currentDistanceInXAxis = xPosition;

                    GameObject newObject =
                        Instantiate(startingPoint,
                        new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis),
                        Quaternion.identity
                        );

                    allObstacles[i] = newObject.transform;

                    points[i] = new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis);

                }
                else if (i == numberOfObstacles - 1)
                {
                    int xPosition = Random.Range(rangex[0], rangex[1]);
                    int yPosition = Random.Range(rangeY[0], rangeY[1]);

                    int zPosition = Random.Range(rangeZ[0], rangeZ[1]);


                    currentDistanceInZAxis += zPosition;
                    currentDistanceInYAxis = yPosition;


                    currentDistanceInXAxis = xPosition;

                    GameObject newObject =
                        Instantiate(finalPoint,
                        new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis),
                        Quaternion.identity
                        );

                    allObstacles[i] = newObject.transform;

                    points[i] = new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis);
                }
                else if (i == numberOfObstacles - 2)
                {

                    int xPosition = Random.Range(rangex[0], rangex[1]);
                    int yPosition = Random.Range(rangeY[0], rangeY[1]);

                    int zPosition = Random.Range(rangeZ[0], rangeZ[1]);


                    currentDistanceInZAxis += zPosition;
                    currentDistanceInYAxis = yPosition;


                    currentDistanceInXAxis = xPosition;

                    GameObject newObject =
                        Instantiate(finishLine,
                        new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis),
                        Quaternion.identity
                        );

                    allObstacles[i] = newObject.transform;

                    finishLinePosition = newObject.transform.position.z;

                    points[i] = new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis);
                }
                else
                {
                    int xPosition = Random.Range(rangex[0], rangex[1]);
                    int yPosition = Random.Range(rangeY[0], rangeY[1]);

                    int zPosition = Random.Range(rangeZ[0], rangeZ[1]);


                    currentDistanceInZAxis += zPosition;
                    currentDistanceInYAxis = yPosition;


                    currentDistanceInXAxis = xPosition;

                    int randNumber = Random.Range(0, obstacles.Length);
                    obstacleNumber[i - 1] = randNumber;
                    // The whole array is saved after every obstacle, so the last save holds every
                    // choice for a restart to read back by the same i - 1 index.
                    PlayerPrefsX.SetIntArray("Obstacle Number", obstacleNumber);
                    GameObject newObject =
                        Instantiate(obstacles[randNumber],
                        new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis),
                        Quaternion.identity
                        );

                    allObstacles[i] = newObject.transform;

                    int islandPosition = Random.Range(0, 2);
                    int mul = -1;
                    int isWhichSide = 1;
                    // Only even indices get an island, placed distanceFromObstacles to the +X side
                    // at height 10 and the obstacle's Z; with 100, an obstacle at X 5 on index 2
                    // gets an island at (105, 10, its Z).
                    if (i % 2 == 0)
                    {
                        isWhichSide = 1;
                    }
                    else
                    {
                        isWhichSide = 0;
                    }

                    if (isWhichSide == 1)
                    {
                        mul *= -1;
                        Instantiate(island,
                            new Vector3(
                            currentDistanceInXAxis + (distanceFromObstacles * mul),
                            10f,
                            currentDistanceInZAxis),
                            Quaternion.identity
                            );
                    }

                    points[i] = new Vector3(
                        currentDistanceInXAxis,
                        currentDistanceInYAxis,
                        currentDistanceInZAxis);
                }
            }
            // Saved once after the loop; together with the stored count it lets a restart rebuild
            // the same points.
            PlayerPrefsX.SetVector3Array("Points", points);
        }
        Debug.Log("Spline");
        // Both branches end here: the spawned transforms become the waypoints of the generator on
        // the "Spline 1" object, which builds its Bezier path from them after its own half-second
        // delay.
        GameObject.Find("Spline 1").GetComponent<PathCreation.Examples.GeneratePathExampleSkyDash>().waypoints = allObstacles;

        // Delayed one second so the road mesh is built after the generator has set the path.
        Invoke(nameof(RoadMeshUpdate), 1f);


    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Runs the road mesh steps on "Spline 1" in order: mesh components, then materials, then mesh
    /// creation.
    /// </summary>
    public void RoadMeshUpdate()
    {
        GameObject.Find("Spline 1").GetComponent<PathCreation.Examples.RoadMeshCreator>().AssignMeshComponents();
        GameObject.Find("Spline 1").GetComponent<PathCreation.Examples.RoadMeshCreator>().AssignMaterials();
        GameObject.Find("Spline 1").GetComponent<PathCreation.Examples.RoadMeshCreator>().CreateRoadMesh();
    }


}
