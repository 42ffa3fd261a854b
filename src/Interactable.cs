using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Interactable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Default interaction does nothing for one frame; subclasses override it.
    /// </summary>
    public virtual IEnumerator Interact(GameObject Sender)
    {
        yield return null;
    }
}
