/*
 * Once the player's Health drops below 1, reveals five child objects one by one and then blinks a
 * sixth, using a timer advanced each physics step.
 */
using UnityEngine;

public class Fired : MonoBehaviour
{
    float t;
    GameObject PlayerObj;
    public int PlayerHealth;
    bool flashstart;
    bool flashing;
    // Start is called before the first frame update
    void Start()
    {
        t = 0;
    }

    void FixedUpdate()
    {
        PlayerObj = GameObject.Find("Player");
        PlayerHealth = PlayerObj.GetComponent<PlayerController>().Health;

        if(PlayerHealth < 1 && t < 6.5f)
        {
            t += Time.deltaTime;
            // Children 0 to 4 appear 0.5 s apart, from 1.8 s to 3.8 s, and stay active.
            if(t >= 1.8f)
            {
                gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
            if(t >= 2.3f)
            {
                gameObject.transform.GetChild(1).gameObject.SetActive(true);
            }
            if (t >= 2.8f)
            {
                gameObject.transform.GetChild(2).gameObject.SetActive(true);
            }
            if (t >= 3.3f)
            {
                gameObject.transform.GetChild(3).gameObject.SetActive(true);
            }
            if (t >= 3.8f)
            {
                gameObject.transform.GetChild(4).gameObject.SetActive(true);
            }
            // At 6 s, t is already past 2, so the first toggle happens at once. t then resets,
            // which keeps it below 6.5 so this branch keeps running, and child 5 flips every 2 s
            // from then on.
            if(t >= 6f)
            {
                flashing = true;
            }
            if(flashing == true)
            {
               if (t >= 2)
                {
                    if (flashstart == true)
                    {
                        flashstart = false;
                    }
                    else
                    {
                        flashstart = true;
                    }
                    t = 0;
               }
            }

        }
        // Applied every step whatever the health, so child 5 stays inactive until flashing starts.
        if (flashstart == true)
        {
            gameObject.transform.GetChild(5).gameObject.SetActive(true);
        }
        else
        {
            gameObject.transform.GetChild(5).gameObject.SetActive(false);
        }
        
    }
}
