/*
 * Runs an interaction that freezes the player, plays two dialogues and repoints a door. Between
 * the two dialogues, the interacting object's sprite library is swapped to Bunny and this object's
 * sprite is hidden. The sender's animator is also set to face left while standing still. After the
 * second dialogue, DoorScript.SceneTarget becomes NewTarget.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.U2D.Animation;

public class Act1Esperanza : Interactable
{

    [SerializeField] Speech Dialogue1;
    [SerializeField] Speech Dialogue2;
    [SerializeField] SpriteLibraryAsset Bunny;

    [SerializeField] Door DoorScript;
    [SerializeField] string NewTarget;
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
        // HaltPlayer is raised here and lowered only at the end, so the player stays frozen unless
        // the interaction runs to completion.
        PlayerMovement.HaltPlayer++;
        // Nothing here turns the collider back on, so it stays off after the interaction.
        GetComponent<BoxCollider2D>().enabled = false;

        yield return DialogueManager.Instance.StartDialogue(transform, Dialogue1, true, false);

        yield return new WaitForSeconds(.5f);
        Sender.GetComponent<SpriteLibrary>().spriteLibraryAsset=Bunny;
        GetComponent<SpriteRenderer>().enabled = false;


        yield return new WaitForSeconds(0.75f);
        var animator = Sender.GetComponent<Animator>();
        animator.SetFloat("lastvertical", 0);
        animator.SetFloat("lasthorizontal",-1);
        animator.SetFloat("vertical", 0);
        animator.SetFloat("horizontal",0);

        yield return DialogueManager.Instance.StartDialogue(transform, Dialogue2, true, true);

        DoorScript.SceneTarget = NewTarget;

        PlayerMovement.HaltPlayer--;
    }
}
