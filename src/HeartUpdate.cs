/*
 * Sets this heart image's sprite from the player's Health every frame.
 */
using UnityEngine;

public class HeartUpdate : MonoBehaviour
{
    public Sprite h_Empty;
    public Sprite h_Half;
    public Sprite h_Full;
    GameObject PlayerObj;
    public int PlayerHealth;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        PlayerObj = GameObject.Find("Player");
        PlayerHealth = PlayerObj.GetComponent<PlayerController>().Health;
        // Health of 2 or more shows the full sprite, exactly 1 shows half, and 0 or less shows
        // empty.
        if (PlayerHealth > 1)
        {
            this.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = h_Full;
        }
        else if (PlayerHealth < 1)
        {
            this.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = h_Empty;
        }
        else
        {
            this.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = h_Half;
        }
    }
}
