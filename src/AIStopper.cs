using UnityEngine;

/// <summary>
/// Child trigger of a wanderer: keeps it still while the player stands in the trigger.
/// </summary>
public class AIStopper : MonoBehaviour
{

    private AIRoam RoamScript;
    // Start is called before the first frame update
    void Start()
    {
        RoamScript = transform.parent.GetComponent<AIRoam>();
    }

        
    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) return;
        // Both the flag and canMove are set, since the wanderer's update and its waits read them
        // separately.
        RoamScript.Stopped = true;
        RoamScript.LerpScript.canMove = false;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) return;
        RoamScript.Stopped = false;
        RoamScript.LerpScript.canMove = true;
    }
}
