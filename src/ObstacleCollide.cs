/*
 * Makes an obstacle blink and then disappear once Collided is set from outside, which
 * PlayerController does on a hit.
 */
using UnityEngine;

public class ObstacleCollide : MonoBehaviour
{
    public bool Collided;
    private int DelTimer;
    private int FlashTime;
    private int Remove;



    // Start is called before the first frame update
    void Start()
    {

        Collided = false;
        DelTimer = 0;
        Remove = 0;
        FlashTime = 60;

    }

    // Update is called once per frame
    void Update()
    {
        if (Collided)
        {
            DelTimer++;

            if (DelTimer > FlashTime)
            {
                DelTimer = 0;

                // This check runs before the toggle, so the object is deactivated at the tenth
                // interval. The intervals last 61, 71, … 151 frames, about 1060 frames in all.
                if (Remove > 8)
                {
                    gameObject.SetActive(false);
                }

                gameObject.GetComponent<SpriteRenderer>().enabled = !gameObject.GetComponent<SpriteRenderer>().enabled;
                Remove++;
                FlashTime += 10;
                
            }
        }
    }
}
