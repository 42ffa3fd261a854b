using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Catch box: touching the player plays dialogue and reloads the night colony scene.
/// </summary>
public class AIPatrolCatchPlayer : MonoBehaviour
{
    public Speech Dialogue;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!other.CompareTag("Player")) return;
        StartCoroutine(PlayerCaught());
    }

    private IEnumerator PlayerCaught()
    {
        // Returns early while the shared caught flag is set.
        if (AIManager.IsPlayerCaught) yield break;
        AIManager.IsPlayerCaught = true;
        AIManager.ToggleUnitMoveOff();
        
        PlayerMovement.HaltPlayer += 1;
        yield return DialogueManager.Instance.StartDialogue(transform, Dialogue, true, false);
        yield return new WaitForSeconds(1f);
        // The load takes effect at the end of the frame, so the lines after it still run.
        SceneManager.LoadScene("Main Colony Night");
        PlayerMovement.HaltPlayer -= 1;
        AIManager.IsPlayerCaught = false;
    }
}
