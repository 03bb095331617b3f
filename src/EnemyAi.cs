/*
 * Runs the enemy as a state machine of boolean flags stepped in FixedUpdate, with its velocity
 * copying the camera container's horizontal speed so it keeps pace. An idle phase ends in either a
 * dash or a volley of projectiles. Odds and timings for both shift with the player's DifPoint.
 * Dashes lerp toward named trigger boxes, and OnTriggerEnter2D advances the phase when a box with
 * the right tag is touched. Each branch ends by setting PreIdle, which restarts the idle phase on
 * the next step.
 */
using UnityEngine;

public class EnemyAi : MonoBehaviour
{
    public GameObject Projectile;
    bool PreIdle;
    public bool Idle;
    float Idlet;
    public int IdleDecision;
    bool DecideAtk;
    public bool startDash;
    public bool dashPhase1;
    public bool dashPhase2;
    public bool dashPhase3;
    public bool Dashing;
    public bool endDash;
    GameObject DashNode1;
    GameObject DashNode2;
    GameObject DashNode3;
    GameObject DashNode4;
    GameObject BasePosition;
    private bool tReset;
    float t;
    public bool startShoot;
    bool StartCycle;
    bool StartFiring;
    public int projNum;
    public int projMaxNum;
    public float angle;
    public float angleFire;
    public float anglePrev;
    public float angleHalf;
    float UpProj;
    public int projCycle;
    public int projMaxCycle;
    public int cyclei;
    public int i;
    float cyclet;
    float projt;
    public float delayCycle;
    public float delayProj;
    public int ProjSpeed;
    GameObject spawnArea;
    GameObject loadedProj;
    GameObject PlayerObj;
    public float difPoints;
    int difInt;
    [SerializeField] private Animator EnemyAnimCon;
    GameObject FinDashNode;
    bool FinalDashStart;
    bool CoverStop;
    private Rigidbody2D _Rigidbody;
    Vector2 CamVel;
    Vector2 _Position;
    public bool CatchUp;
    float tCatch;

    // Start is called before the first frame update
    void Start()
    {
        _Rigidbody = GetComponent<Rigidbody2D>();
        PreIdle = true;
        t = 0;
        DashNode1 = GameObject.Find("CamURTrigBox");
        DashNode2 = GameObject.Find("CamDLTrigBox");
        DashNode3 = GameObject.Find("CamDRTrigBox");
        DashNode4 = GameObject.Find("CamULTrigBox");
        spawnArea = GameObject.Find("ProjectSpawn");
        FinDashNode = GameObject.Find("FinalDashBox");
        BasePosition = GameObject.Find("EnemyBasePosition");
    }

    void FixedUpdate()
    {
        CamVel.x = GameObject.Find("CameraContainer").GetComponent<CameraMovement>()._MoveVar.x;
        CamVel.y = _Rigidbody.velocity.y;
        // During the final dash the velocity is left alone, so only the lerp below moves the
        // enemy.
        if(FinalDashStart == false)
        {
            _Rigidbody.velocity = CamVel;
        }
        

        PlayerObj = GameObject.Find("Player");
        difPoints = PlayerObj.GetComponent<PlayerController>().DifPoint;
        CoverStop = PlayerObj.GetComponent<PlayerController>().CoverShow;
        if (PreIdle == true)
        {
            DecideAtk = false;
            PreIdle = false;
            Idle = true;
            Idlet = 0;
            difInt = (int)difPoints;
            // A lower IdleDecision makes an attack more likely. For example, DifPoint 2.7 gives
            // difInt 2 and IdleDecision 6.
            IdleDecision = 10 - (difInt * 2);
        }
        if (Idle == true && CoverStop == false)
        {
            Idlet += Time.deltaTime;
            // Above difficulty 4 the enemy skips the roll and dashes at once.
            if(difPoints > 4)
            {
                Idle = false;
                startDash = true;
            }
            else if (Idlet >= 2.5 - (difPoints * 0.4f))
            {
                // Waits 2.5 - 0.4 × DifPoint seconds (1.7 s at DifPoint 2), then rolls an integer
                // from 1 to 14; with IdleDecision 6, the values 7 to 14 attack. A failed roll
                // restarts the wait and lowers IdleDecision, so each miss raises the odds.
                int ranNum = Random.Range(1, 15);
                Debug.Log("Maybe decide, ranNum = " + ranNum.ToString());
                    
                if (ranNum > IdleDecision)
                {
                    DecideAtk = true;
                    Idle = false;
                }
                else
                {
                    Idlet = 0;
                    IdleDecision--;
                }


            }
            
        }

        if (DecideAtk == true)
        {
            DecideAtk = false;
            // Random.Range(1, 3) yields 1 or 2, so dashing and shooting are equally likely. The
            // flag set here is acted on further down in this same step.
            int ranNum = Random.Range(1, 3);
            if (ranNum > 1)
            {
                startDash = true;
            }
            else
            {
                startShoot = true;
            }
            Debug.Log("Attack Plan");

        }
        if (startDash == true)
        {
            EnemyAnimCon.SetBool("Attack Fin", false);
            EnemyAnimCon.SetBool("Melee Attack", true);
            Dashing = true;
            // Lerping from the current position with a rising t makes the dash start slow and
            // speed up. It runs until the CURTB trigger clears startDash. Assigning a Vector2 to
            // the position sets z to 0.
            t += Time.deltaTime / 2;
            transform.position = Vector2.Lerp(this.gameObject.transform.position, DashNode1.transform.position, t);
        }
        if (dashPhase2 == true)
        {
            // At DifPoint 2, t grows by deltaTime / 4, so higher difficulty covers this leg
            // faster.
            float curSpeed = 6 - difPoints;
            t += Time.deltaTime / curSpeed;
            transform.position = Vector2.Lerp(this.gameObject.transform.position, DashNode3.transform.position, t);
        }
        if(dashPhase3 == true)
        {
            t += Time.deltaTime / 20;
            transform.position = Vector2.Lerp(this.gameObject.transform.position, BasePosition.transform.position, t);
            EnemyAnimCon.SetBool("Attack Fin", true);
            EnemyAnimCon.SetBool("Melee Attack", false);

            // Set on every step of this phase, so the idle phase keeps restarting, and its timer
            // only runs on once the EnBasePos trigger clears dashPhase3.
            PreIdle = true;
            
        }
        // A short pause at DashNode2 before the second leg: 0.5 - 0.1 × DifPoint seconds, which is
        // 0.3 s at DifPoint 2.
        if (dashPhase1 == true)
        {
            t += Time.deltaTime;
            float tDiff = difPoints * 0.1f;
            if(t >= 0.5f - tDiff)
            {
                dashPhase1 = false;
                t = 0;
                dashPhase2 = true;
            }
        }
        // Keeps t at 0 between dashes, so the next dash starts its lerp from the beginning.
        if(Dashing == false)
        {
            t = 0;
        }        
        if(FinalDashStart == true)
        {
            // A very slow lerp toward DashNode3. Its y is then overwritten with the player's, so
            // only x comes from the lerp.
            t += Time.deltaTime/1250;
            transform.position = Vector2.Lerp(this.gameObject.transform.position, DashNode3.transform.position, t);
            _Position.y = PlayerObj.transform.position.y;
            _Position.x = this.gameObject.transform.position.x;
            gameObject.transform.position = _Position;
        }
        if (startShoot == true)
        {
            EnemyAnimCon.SetBool("Attack Fin", false);
            EnemyAnimCon.SetBool("Ranged Attack", true);
            startShoot = false;
            StartCycle = true;
            // The int Random.Range excludes its upper bound, so at difInt 1 the cycle count is 1
            // to 4.
            projMaxCycle = 4 + difInt;
            projCycle = Random.Range(1, projMaxCycle);
            cyclei = 0;
            // Also sets the wait before each volley: 1.5 s at DifPoint 0, or 1.1 s at DifPoint 2.
            delayCycle = 1.5f - (difPoints * 0.2f);
            cyclet = 0;
        }
        if (StartCycle == true)
        {
            // cyclet advances only while waiting here, so the gap is counted from the end of the
            // previous volley.
            if (cyclei < projCycle && delayCycle <= cyclet)
            {
                StartCycle = false;
                cyclei += 1;
                if (difPoints > 3)
                {
                    projMaxNum = 6;
                }
                else
                {
                    projMaxNum = 5;
                }
                int ranCap = 1 + difInt;
                // Volley size runs from 1 + difInt to projMaxNum - 1, e.g. 2 to 4 at difInt 1 with
                // projMaxNum 5. angle splits a -90-degree fan into projNum equal slices.
                projNum = Random.Range(ranCap, projMaxNum);
                i = 0;
                anglePrev = 0;
                angle = -90f / projNum;
                cyclet = 0;
                StartFiring = true;
            }
            else if(cyclei >= projCycle && delayCycle <= cyclet)
            {
                EnemyAnimCon.SetBool("Attack Fin", true);
                EnemyAnimCon.SetBool("Ranged Attack", false);
                StartCycle = false;
                PreIdle = true;
            }
            else
            {
                cyclet += Time.deltaTime;
            }
        }
        if (StartFiring == true)
        {
            if (i < projNum && delayProj <= projt)
            {
                i += 1;
                // The first shot goes to the middle of the first slice, and each later shot one
                // full slice further. With 3 shots, angle is -30 and the shots go at -15, -45 and
                // -75.
                if(i == 1)
                {
                    angleFire = (angle / 2);
                }
                else
                {
                    angleFire = angle + anglePrev;
                }
                Instantiate(Projectile, new Vector3(spawnArea.transform.position.x, spawnArea.transform.position.y, -1), Quaternion.identity);
                // The clone is found by its default name and renamed at once, e.g. "21" for cycle
                // 2 shot 1. This makes the next Find return the new clone rather than an older
                // one.
                loadedProj = GameObject.Find("WizardProjectile(Clone)");
                loadedProj.name = cyclei.ToString() + i.ToString();
                loadedProj.transform.parent = spawnArea.transform;
                float tMod = difPoints * 1.50f;
                // Adding CamVel.x gives the projectile the camera's forward speed on top of its
                // own.
                loadedProj.GetComponent<ProjMove>().Speed = ProjSpeed + tMod + CamVel.x;
                loadedProj.GetComponent<ProjMove>().Rotation = angleFire;
                loadedProj.GetComponent<ProjMove>().Begin = true;
                anglePrev = angleFire;
                
                float tMod2 = difPoints * 0.1f;
                // 0.3 s between shots at DifPoint 0, and 0.1 s at DifPoint 2.
                delayProj = 0.3f - tMod2;
                projt = 0;

            }
            else if(i >= projNum)
            {
                StartFiring = false;
                StartCycle = true;
            }
            else
            {
                projt += Time.deltaTime;
            }
            

        }
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Trigger tags advance the dash: CURTB ends the first leg, CDRTB the second and EnBasePos
        // the return. The first two teleport the enemy to the next node and reset t.
        if (Dashing == true)
        {
            if (other.CompareTag("CURTB"))
            {
                // Above difficulty 4 the enemy leaves its parent, so the parent's motion no longer
                // carries it, and starts the final dash instead of the pause.
                if (difPoints > 4)
                {
                    t = 0;
                    this.gameObject.transform.position = DashNode2.transform.position;
                    startDash = false;
                    gameObject.transform.parent = null;
                    FinalDashStart = true;
                }
                else
                {
                    t = 0;
                    this.gameObject.transform.position = DashNode2.transform.position;
                    startDash = false;
                    dashPhase1 = true;
                    Debug.Log(other.name);
                }
                
            }
            if (FinalDashStart == false)
            {
                if (other.CompareTag("CDRTB"))
                {
                    t = 0;
                    this.gameObject.transform.position = DashNode4.transform.position;
                    dashPhase2 = false;
                    dashPhase3 = true;
                    Debug.Log(other.name);
                }
                if (other.CompareTag("EnBasePos"))
                {
                    // Clears the flag that CameraMovement set when it halted the enemy.
                    GameObject.Find("CameraContainer").GetComponent<CameraMovement>().ResumeEnemy = false;
                    Dashing = false;
                    dashPhase3 = false;
                    Debug.Log(other.name);
                }
            }
        }
        // Checked even when not dashing; ends the final dash and its animation.
        if (other.CompareTag("FinDashBox"))
        {
            FinalDashStart = false;
            EnemyAnimCon.SetBool("Attack Fin", true);
            EnemyAnimCon.SetBool("Melee Attack", false);

        }
    }
}
