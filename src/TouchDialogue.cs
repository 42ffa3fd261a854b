using UnityEngine;

/// <summary>
/// Starts this object's dialogue whenever the player enters its trigger, with no repeat guard.
/// </summary>
public class TouchDialogue : MonoBehaviour
{
    Speech Dialogue;

    // Start is called before the first frame update
    void Start()
    {
        Dialogue = GetComponent<Speech>();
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

        StartCoroutine(DialogueManager.Instance.StartDialogue(transform,Dialogue, true, true));
    }
}
