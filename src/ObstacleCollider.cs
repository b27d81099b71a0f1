/*
 * Ends the game when the player's collider hits this obstacle: it calls the game manager's
 * GameOver, replaces the obstacle with a blast effect, and slows the player by 10 if the player is
 * above minimum speed.
 */
using UnityEngine;

public class ObstacleCollider : MonoBehaviour
{
    public GameObject blast;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision other)
    {
        if ((other.gameObject.tag == "Player Collider"))
        {
            DestroyObstacle();
        }
    }

    public void DestroyObstacle()
    {
        Debug.Log("Destroy Obstacle");
        if (GameObject.Find("Game Manager"))
        {
            GameObject.Find("Game Manager").GetComponent<GameManager>().GameOver();
        }
        Destroy(gameObject);

        // Destroy takes effect at the end of the frame, so transform.position can still be read to
        // place the blast.
        Instantiate(blast, transform.position, Quaternion.identity);
        
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().speed > GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().minSpeed)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().speed -= 10;
        }
        
    }
}
