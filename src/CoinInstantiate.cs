/*
 * Two seconds after start, spawns one coin from the prefab and moves it to the point 200 units
 * along the path, held at the path end if the path is shorter.
 */
using UnityEngine;
using PathCreation;

public class CoinInstantiate : MonoBehaviour
{
    public GameObject coins;

    public PathCreator path;
    
    // Start is called before the first frame update
    void Start()
    {


        Invoke("InstantiateCoin",2f);
    }

    void Update()
    {
    }

    public void InstantiateCoin()
    {
         GameObject coin = Instantiate(coins, transform.position, transform.rotation);
         coin.transform.position = path.path.GetPointAtDistance(200, EndOfPathInstruction.Stop);
    }
}
