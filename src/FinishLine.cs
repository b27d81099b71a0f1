/*
 * Decides the race result from whichever collider enters the finish trigger first. Only that first
 * entry counts: the game manager is marked completed if it is named "Player Body" and over
 * otherwise.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour
{
    public bool stopEntry;

    public GameObject first;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if(!stopEntry)
        {
            first = other.gameObject;
            // Set before the name check so that later arrivals, including the player after a
            // rival, cannot change the result.
            stopEntry = true;
            if(first.name == "Player Body")
            {
                //Game Manager
                GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().gameCompleted = true;
                GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().gameOver = false;
            }
            else
            {
                GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().gameCompleted = false;
                GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().gameOver = true;
            }
        }
    }
}
