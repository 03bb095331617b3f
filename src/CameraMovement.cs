/*
 * Drives the camera container forward on its Rigidbody2D at a speed set by the player's difficulty
 * value, and switches the enemy's EnemyAi component off or on. Every physics step it reads
 * DifPoint, CoverShow and camLock from the player's PlayerController. While CoverShow is set, the
 * horizontal speed is zeroed instead. EnemyAi copies _MoveVar.x as its own horizontal velocity, so
 * this speed also carries the enemy along.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public bool HaltMove;
    bool CoverStop;
    public bool camLock;
    GameObject MainCam;
    public bool HaltEnemy;
    GameObject PlayerObj;
    GameObject EnemyObj;
    Vector2 CameraPos;
    Vector2 PlayerPos;
    GameObject BasePosition;
    float FollowDistance;
    float t;
    Vector2 NewPos;
    private Rigidbody2D _Rigidbody;
    private Vector2 _Movement;
    /// <summary>
    /// Public because EnemyAi reads its x each step; y stays 0.
    /// </summary>
    public Vector2 _MoveVar;
    float MoveMod;
    public float difPoints;
    public float CatchSpd;
    public bool ResumeEnemy;
    private void Awake()
    {
        _Rigidbody = GetComponent<Rigidbody2D>();
    }
    void Start()
    {

    }

    void FixedUpdate()
    {
        BasePosition = GameObject.Find("EnemyBasePosition");
        MainCam = GameObject.Find("Main Camera");
        PlayerObj = GameObject.Find("Player");
        EnemyObj = GameObject.Find("Enemy");
        CameraPos = this.gameObject.transform.position;
        PlayerPos = PlayerObj.transform.position;
        difPoints = PlayerObj.GetComponent<PlayerController>().DifPoint;
        CoverStop = PlayerObj.GetComponent<PlayerController>().CoverShow;
        camLock = PlayerObj.GetComponent<PlayerController>().camLock;
        CatchSpd = 4f + difPoints;
        FollowDistance = CameraPos.x;
        if (CoverStop == false)
        {
            if (HaltMove == false)
            {
                    // Example: DifPoint 2 gives 6 + 3 = 9 units per second, or 13 while camLock is
                    // set.
                    MoveMod = 6f + 1.5f * difPoints;
                    if (camLock == true)
                    {
                        MoveMod = MoveMod + 4;
                    }
                _MoveVar.x = MoveMod;
                _MoveVar.y = 0f;
                _Rigidbody.velocity = _MoveVar;
            }
            
            // HaltEnemy disables the enemy's AI on each step it is set. ResumeEnemy remembers the
            // halt until EnemyAi clears it on reaching its base position.
            if(HaltEnemy == true)
            {
                t = 0;
                ResumeEnemy = true;
                EnemyObj.GetComponent<EnemyAi>().enabled = false;
            }
            else
            {
                if (ResumeEnemy == true)
                {
                    t += Time.deltaTime;
                    Vector2.Lerp(EnemyObj.transform.position, BasePosition.transform.position, t);
                }
                
                EnemyObj.GetComponent<EnemyAi>().enabled = true;
            }
        }
        else
        {
            // Only x is cleared; y is already 0.
            _MoveVar.x = 0f;
            _Rigidbody.velocity = _MoveVar;
        }       
    }
}
