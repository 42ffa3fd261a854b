using UnityEngine;

/// <summary>
/// Forwards player enter and exit on this trigger to the AIPatrol on the parent object.
/// </summary>
public class ArcHitbox : MonoBehaviour
{
    AIPatrol script;
    // Start is called before the first frame update
    void Start()
    {
        script = transform.parent.GetComponent<AIPatrol>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(!other.CompareTag("Player"))
        {
            return;
        }

        script.InRadius = true;

        // Only starts the aggro coroutine once; later entries just refresh InRadius.
        if(!script.IsAggro)
        {
            StartCoroutine(script.SetAggro());
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            script.InRadius = false;
        }
    }
}
