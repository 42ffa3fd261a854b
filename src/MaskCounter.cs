using UnityEngine;

/// <summary>
/// Number of HideSprite colliders inside this mask; HideSprite raises and lowers it.
/// </summary>
public class MaskCounter : MonoBehaviour
{
    public int Count;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
