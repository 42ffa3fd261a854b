/*
 * Plays the first Speech on the first interaction and the second Speech on every later one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TwoPartDialogue : Interactable
{
    [SerializeField]
    Speech Dialogue;
    bool hasFinished = false;

    [SerializeField]
    Speech Dialogue2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override IEnumerator Interact(GameObject Sender)
    {
        if(!hasFinished)
        {
            yield return DialogueManager.Instance.StartDialogue(transform, Dialogue, true, true);


        }

        else
        {
            yield return DialogueManager.Instance.StartDialogue(transform, Dialogue2, true, true);

        }
        // Set only after the first dialogue finishes, so an interaction that starts during it
        // still plays the first Speech.
        hasFinished = true;
    }
}
