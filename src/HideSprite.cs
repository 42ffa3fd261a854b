/*
 * Turns on the SpriteMask of any trigger tagged Mask that this object enters, and turns it off on
 * exit. A MaskCounter on the mask counts the overlapping objects, so the mask only turns off when
 * the last one leaves.
 */
using UnityEngine;

public class HideSprite : MonoBehaviour
{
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
        if (other.CompareTag("Mask"))
        {
            if(other.TryGetComponent<MaskCounter>(out MaskCounter counter))
            {
                counter.Count = counter.Count + 1;
            }

            other.GetComponent<SpriteMask>().enabled = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Mask"))
        {
            if (other.TryGetComponent<MaskCounter>(out MaskCounter counter))
            {
                counter.Count = counter.Count - 1;
                if(counter.Count == 0)
                {
                    other.GetComponent<SpriteMask>().enabled = false;
                }
            }
            else
            {
                // Without a counter, the first exit turns the mask off, even if another object
                // still overlaps it.
                other.GetComponent<SpriteMask>().enabled = false;
            }
            
        }
    }
}
