using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Interactable that plays its own Speech, focused on the sender.
/// </summary>
public class DialoguePopup : Interactable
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

    public override IEnumerator Interact(GameObject Sender)
    {
        yield return DialogueManager.Instance.StartDialogue(Sender.transform, Dialogue, true, true);
        
    }
}
