/*
 * OnBlock is true from entering a trigger tagged Front until leaving one.
 */
using UnityEngine;

public class MapColDetect : MonoBehaviour
{
    public bool OnBlock;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Front"))
        {
            OnBlock = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Front"))
        {
            OnBlock = false;
        }
    }
    private void FixedUpdate()
    {
        
    }
}
