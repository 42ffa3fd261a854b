/*
 * An ordered array of conversation lines that DialogueManager plays first to last.
 */
using UnityEngine;

public class Speech : MonoBehaviour
{
    public conversation[] dialogue;
}
