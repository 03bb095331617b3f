/*
 * Keeps its own hit count for the player, starting at 2. After a non-fatal hit it gives the
 * player's PlayerController invincibility frames.
 */
using UnityEngine;

public class HitDetect : MonoBehaviour
{
    public int iFrames;
    public int iFrameFlash;
    public int Health;
    GameObject Player;
    // Start is called before the first frame update
    void Start()
    {
        Health = 2;
        Player = GameObject.Find("Player");
    }

    void FixedUpdate()
    {
        iFrames = Player.GetComponent<PlayerController>().iFrames;
        iFrameFlash = Player.GetComponent<PlayerController>().iFrameFlash;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Enemy hits count only while the copied iFrames is 0 or less. The DeathBox check below
        // ignores iFrames and drops Health straight to 0.
        if(other.CompareTag("Enemy") && iFrames < 1)
        {
            Health -= 1;
            // The fatal hit sets no invincibility frames.
            if (Health > 0)
            {
                Player.GetComponent<PlayerController>().iFrameFlash = 10;
                Player.GetComponent<PlayerController>().iFrames = 20;
            }
        }
        if (other.CompareTag("DeathBox"))
        {
            Health = 0;
        }
    }
}
