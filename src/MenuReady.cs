using UnityEngine;

public class MenuReady : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Invoke("Disable", 1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }
}
