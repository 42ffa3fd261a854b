using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static shared state for all patrolling guards: the registry, a shared dialogue cooldown and a
/// caught flag.
/// </summary>
public class AIManager : MonoBehaviour
{

    public static List<AIPatrol> Enemies = new List<AIPatrol>();
    public static float DialogueTimer;
    public static bool IsPlayerCaught;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down every frame with no floor, so it goes negative; a value at or below zero
        // means a guard may speak again.
        DialogueTimer -= Time.deltaTime;
    }

    /// <summary>
    /// Each guard's Stopped is a counter, so calls must pair with ToggleUnitMoveOff; an extra call
    /// leaves a guard nonzero and it cannot move.
    /// </summary>
    public static void ToggleUnitMoveOn()
    {
        foreach (AIPatrol script in Enemies)
        {
            script.Stopped -= 1;
        }
    }

    public static void ToggleUnitMoveOff()
    {
        foreach (AIPatrol script in Enemies)
        {
            script.Stopped += 1;
        }
    }
}
