/*
 * Keeps this object level with the player by copying the player's y each physics step. Tracking
 * pauses from the enemy's dashPhase1 until its dash ends.
 */
using UnityEngine;

public class MatchPlayerY : MonoBehaviour
{
    GameObject PlayerObj;
    GameObject EnemyObj;
    Vector2 _Position;
    bool stopTrack;
    // Start is called before the first frame update
    void Start()
    {
        

    }

    void FixedUpdate()
    {
        PlayerObj = GameObject.Find("Player");
        EnemyObj = GameObject.Find("Enemy");
        // stopTrack latches: it stays set after dashPhase1 clears and is released only when
        // Dashing goes false.
        if (EnemyObj.GetComponent<EnemyAi>().dashPhase1 == true)
        {
            stopTrack = true;
        }
        if(EnemyObj.GetComponent<EnemyAi>().Dashing == false)
        {
            stopTrack = false;
        }
        if (stopTrack == false)
        {

        
            _Position.y = PlayerObj.transform.position.y;
            _Position.x = this.gameObject.transform.position.x;
            // Assigning a Vector2 to the position sets z to 0.
            gameObject.transform.position = _Position;
        }

        

    }
}
