/*
 * Lets an idle character talk when interacted with. It turns to face the sender by negating the
 * sender's last facing, plays its Speech through DialogueManager, and turns back to its
 * inspector-set default facing once the dialogue ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IdleSpeech : Interactable
{
    Animator animator;
    Speech Dialogue;

    [SerializeField]
    Vector2 defaultface;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        Dialogue = GetComponent<Speech>();
        animator.SetFloat("lasthorizontal", defaultface.x);
        animator.SetFloat("lastvertical", defaultface.y);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override IEnumerator Interact(GameObject Sender)
    {
        // A sender with lasthorizontal -1 makes this character's lasthorizontal +1.
        animator.SetFloat("lasthorizontal", Sender.GetComponent<Animator>().GetFloat("lasthorizontal")*-1);
        animator.SetFloat("lastvertical", Sender.GetComponent<Animator>().GetFloat("lastvertical") * -1);
        yield return DialogueManager.Instance.StartDialogue(Sender.transform, Dialogue, true, true);

        animator.SetFloat("lasthorizontal", defaultface.x);
        animator.SetFloat("lastvertical", defaultface.y);
    }
}
