/*
 * Each frame moves the water to the player's Z, keeping X and Y at 0, so the sea follows the
 * player forward.
 */
using UnityEngine;

public class Sea : MonoBehaviour
{
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(0, 0, player.transform.position.z);
    }
}
