/*
 * Shows the sprite when interacted with and hides it again once DialogueManager.IsInDialogue reads
 * false, which is checked only after a half-second delay.
 */
using System.Collections;
using UnityEngine;

public class Act1TV : Interactable
{
    SpriteRenderer Renderer;
    void Start()
    {
        Renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override IEnumerator Interact(GameObject Sender)
    {
        Renderer.enabled = true;
        yield return new WaitForSeconds(0.5f);

        yield return new WaitWhile(()=>DialogueManager.IsInDialogue);
        Renderer.enabled = false;
    }
}
