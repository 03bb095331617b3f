/*
 * Drives a side-scrolling player whose horizontal speed is set relative to the moving camera
 * container, and handles jumping, damage blinking, difficulty pickups, obstacle hits and ramp
 * sequences. The input callbacks only store the stick value or apply jump impulses, and
 * FixedUpdate does the rest. Each physics step it reads health from DinoHitBox and the camera's
 * speed from CameraMovement, then writes the Rigidbody2D velocity and the animator flags. Trigger
 * callbacks set values such as DifPoint, CollideSlow, RampTriggered and RampBase, which
 * FixedUpdate acts on later. While DifControls is true, normal movement is skipped and ramp forces
 * and physics take over until the player lands behind the camera container.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public Rigidbody2D swipeR;

    private float _JumpForce;
    private float _HighJumpForce;
    public bool CanJump;
    private bool Jumping;

    public float vertMove;

    public float incMove;
    public float doubleMove;

    private float curPosY;
    private float prevPosY;
    public bool moveUp;
    public bool moveDown;
    public bool atApex;

    [SerializeField] private float _Speed;
    public float _FinSpeed;
    private Camera _Camera;
    private Vector2 _Movement;
    public Vector2 _MoveVar;
    private Vector2 _MousePos;
    private Rigidbody2D _Rigidbody;
    private SpriteRenderer _SpriteRenderer;

    private PlayerInputs _Inputs;

    private GameObject JDetect;

    [SerializeField] private Animator PlayerAnimCon;
    private bool AtkAnim;
    private bool AtkReady;

    /// <summary>
    /// Number of DifBar pickups. Each one adds 1.5 to DifSpeed and 0.1 to the drain after a hit.
    /// </summary>
    public float DifPoint;
    private float DifSpeed;
    private int DifTimer;
    private int ObjTimer;
    /// <summary>
    /// Physics steps left in the slowdown after a hit; set to 20 on each obstacle hit.
    /// </summary>
    private int CollideSlow;


    private bool hit;
    public int iFrames;
    public int iFrameFlash;
    public int Health;
    public bool CoverShow;
    public bool PlayWin;

    private GameObject CamContainer;
    public float CamVel;
    /// <summary>
    /// Player x minus camera container x, positive when the player is right of the camera.
    /// </summary>
    public float CamConDis;
    public float CamConVelMod;

    public float LastMove;
    private GameObject Killbox;
    private GameObject CurRamp;
    private GameObject MainCam;
    public bool DifControls;
    private bool RampTriggered;
    private bool RampBase;

    private float t;
    public bool camLock;

    private bool ResCont;

    public float JumpPwr = 12f;

    // Start is called before the first frame update
    void Start()
    {

        JDetect = gameObject.transform.GetChild(0).gameObject;

        Debug.Log(JDetect.name);

        _Speed = 6f;

        DifTimer = 0;
        ObjTimer = 0;

        Health = 2;

        CoverShow = false;
        PlayWin = false;

        LastMove = 1f;

        RampTriggered = false;
        DifControls = false;
    }

    // Called once per physics step
    void FixedUpdate()
    {


        // Health is owned by HitDetect and copied in every step, so the 2 set in Start lasts only
        // until the first physics step.
        Health = GameObject.Find("DinoHitBox").GetComponent<HitDetect>().Health;

        CamContainer = GameObject.Find("CameraContainer");

        CamVel = CamContainer.GetComponent<CameraMovement>()._MoveVar.x;

        MainCam = GameObject.Find("Main Camera");

        // camLock set in a trigger callback reaches CamFX on the next physics step.
        MainCam.GetComponent<CamFX>().camLock = camLock;

        CamConDis = gameObject.transform.position.x - CamContainer.transform.position.x;

        // Example: DifPoint 2 gives DifSpeed 3 and _FinSpeed 7. With incMove at 1, _Speed is 4 + 3
        // = 7, the same formula MoveOmit uses below.
        DifSpeed = 1.5f * DifPoint;

        _Speed = incMove * 4 + incMove * DifSpeed;
        _FinSpeed = 4f + DifSpeed;

        // The counters stop at 25 and 11, just above the thresholds in OnTriggerEnter2D (over 20
        // and over 10). After a pickup or a hit, the next one of the same kind is ignored for 21
        // or 11 steps.
        if (DifTimer < 25)
        {
            DifTimer++;
        }

        if (ObjTimer < 11)
        {
            ObjTimer++;
        }

        // Drains speed against the pressed direction for 20 physics steps after an obstacle hit.
        // The camera-relative speed set below rewrites _MoveVar.x later in this same step, so the
        // drain only holds when DifControls is true.
        if (CollideSlow > 0)
        {
            // Example: DifPoint 2 gives a drain of 0.5 per step. With no input nothing is drained,
            // but the counter still runs down.
            float MoveDrain = 0.3f + 0.1f * DifPoint;

            if (_Movement.x > 0)
            {
                _MoveVar.x -= MoveDrain;
            }

            if (_Movement.x < 0)
            {
                _MoveVar.x += MoveDrain;
            }

            CollideSlow--;
        }

        _Camera = Camera.main;

        PlayerAnimCon.SetInteger("PlayerHealth", Health);

        if (Health <= 0)
        {
            CoverShow = true;
        }

        // The sprite toggles whenever iFrameFlash drops below 1, then every 10 steps, and each
        // toggle uses one iFrame. Once iFrames reaches 0 the else branch forces the sprite visible
        // again.
        if (iFrames > 0)
        {
            iFrameFlash--;

            if (iFrameFlash < 1)
            {
                iFrameFlash = 10;
                iFrames--;

                gameObject.GetComponent<SpriteRenderer>().enabled = !gameObject.GetComponent<SpriteRenderer>().enabled;
            }
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }

        if (PlayWin)
        {
            CoverShow = true;

            Health = 10;
        }

        if (DifControls == false)
        {
            float MoveOmit;

            // Past ±6.25 from the camera, a correction is subtracted that grows the further the
            // player is beyond that edge. StaticMax is 0 at exactly ±6.25, so the correction
            // starts from nothing. Example: CamConDis -7 gives CamDif 0.25 and StaticMax -0.75, so
            // CamConVelMod is -0.75 times _MoveVar.x, which still holds last step's value here.
            if (CamConDis <= -6.25f)
            {
                float CamDif = 7.25f + CamConDis;
                float StaticMax = -1f + CamDif;
                CamConVelMod = _MoveVar.x * StaticMax;
            }
            else if (CamConDis >= 6.25)
            {
                float CamDif = 7.25f - CamConDis;
                float StaticMax = 1f - CamDif;
                CamConVelMod = _MoveVar.x * StaticMax;
            }
            else
            {
                CamConVelMod = 0;
            }

            // incMove moves 0.06 per step toward the held direction. From 0 it takes about 17
            // steps to pass 1 and one more to clamp to 1. Reversing walks it back through 0, but
            // releasing the input drops it to 0 at once.
            if (_Movement.x < 0 && incMove > -1f)
            {
                incMove -= 0.06f;
            }
            else if (_Movement.x < 0 && incMove <= -1f)
            {
                incMove = -1f;
            }
            else if (_Movement.x > 0 && incMove < 1f)
            {
                incMove += 0.06f;
            }
            else if (_Movement.x > 0 && incMove >= 1f)
            {
                incMove = 1f;
            }
            else
            {
                incMove = 0;
            }

            MoveOmit = incMove * 4 + incMove * DifSpeed;

            _MoveVar.y = _Rigidbody.velocity.y;
            // Horizontal speed is the camera speed, minus the edge correction, plus the player's
            // own speed. Vertical velocity is kept from the body so that gravity and jump forces
            // survive.
            _MoveVar.x = CamVel - CamConVelMod + MoveOmit;
            _Rigidbody.velocity = _MoveVar;

            if (_Movement.x > 0)
            {
                gameObject.transform.localScale = new Vector3(1, 1, 1);
            }
            else if (_Movement.x < 0)
            {
                gameObject.transform.localScale = new Vector3(-1, 1, 1);
            }

            _JumpForce = JumpPwr * 100f;
            // CanJump ends up equal to the detector's canJump, but it is refreshed only in this
            // block, so it stays frozen while DifControls is true.
            if (JDetect.GetComponent<PlayerJumpDetect>().canJump)
            {
                CanJump = true;
            }

            if (JDetect.GetComponent<PlayerJumpDetect>().canJump == false)
            {
                CanJump = false;
            }

            if (CanJump)
            {
                // Example: with _Speed 4, MoreSpeed is set for velocity 2.5 or -2.5, but not for 0
                // or 5.
                if (_Rigidbody.velocity.x > 0 && _Rigidbody.velocity.x < _Speed)
                {
                    PlayerAnimCon.SetBool("MoreSpeed", true);
                }
                else if (_Rigidbody.velocity.x < 0 && _Rigidbody.velocity.x > -_Speed)
                {
                    PlayerAnimCon.SetBool("MoreSpeed", true);
                }
                else
                {
                    PlayerAnimCon.SetBool("MoreSpeed", false);
                }
            }
            else
            {
                PlayerAnimCon.SetBool("MoreSpeed", false);
            }

        }



        // Direction comes from the change in y since the previous step. vertMove keeps its old
        // value when y is unchanged.
        prevPosY = curPosY;
        curPosY = gameObject.transform.position.y;


        if (curPosY < prevPosY)
        {
            moveDown = true;
            moveUp = false;

            vertMove = prevPosY - curPosY;
        }
        if (curPosY > prevPosY)
        {
            moveUp = true;
            moveDown = false;

            vertMove = curPosY - prevPosY;
        }
        if (prevPosY == curPosY)
        {
            moveUp = false;
            moveDown = false;
        }

        // When airborne with no change in y, GoingUp and GoingDown keep their previous values.
        if(CanJump == false)
        {
            PlayerAnimCon.SetBool("Landed", false);

            if (moveUp)
            {
                PlayerAnimCon.SetBool("GoingUp", true);
                PlayerAnimCon.SetBool("GoingDown", false);
            }
            if (moveDown)
            {
                PlayerAnimCon.SetBool("GoingUp", false);
                PlayerAnimCon.SetBool("GoingDown", true);
            }
        }
        else
        {
            PlayerAnimCon.SetBool("Landed", true);
            PlayerAnimCon.SetBool("BeginJump", false);

            PlayerAnimCon.SetBool("GoingUp", false);
            PlayerAnimCon.SetBool("GoingDown", false);
        }

        // The DeathBox follows the player's x every step at a fixed y of -4.5.
        Killbox = GameObject.Find("DeathBox");
        Vector2 kPos;
        kPos.x = gameObject.transform.position.x;
        kPos.y = -4.5f;
        Killbox.transform.position = kPos;

        // Inside FixedUpdate, Time.deltaTime is the fixed step. Lerp starts from the current
        // position, so each step closes a growing share of the remaining gap until t reaches 1 and
        // the player snaps to the ramp's first child.
        if (RampTriggered)
        {
            t += Time.deltaTime;

            transform.position = Vector2.Lerp(gameObject.transform.position, CurRamp.transform.GetChild(0).gameObject.transform.position, t);
        }

        // A one-shot launch: both forces are added along the player's own axes on the first step
        // after RampBase is entered.
        if (RampBase)
        {
            _Rigidbody.AddForce(transform.up * 950);
            _Rigidbody.AddForce(transform.right * 1100);

            RampBase = false;
        }

        // Ramp mode ends when the detector reports ground contact and the player is left of the
        // camera container.
        if(DifControls)
        {
            if (JDetect.GetComponent<PlayerJumpDetect>().canJump && gameObject.transform.position.x < CamContainer.transform.position.x)
            {
                PlayerAnimCon.SetBool("StartTrick", false);
                DifControls = false;
            }
        }
    }

    /// <summary>
    /// Awake runs before OnEnable, so _Inputs exists when its actions are enabled.
    /// </summary>
    private void Awake()
    {
        _SpriteRenderer = GetComponent<SpriteRenderer>();
        _Rigidbody = GetComponent<Rigidbody2D>();

        _Inputs = new PlayerInputs();      
    }

    private void OnEnable()
    {
        _Inputs.Enable();

        _Inputs.Gameplay.Movement.performed += OnMovement;
        _Inputs.Gameplay.Movement.canceled += OnMovement;

        _Inputs.Gameplay.Jump.started += OnJump;
        _Inputs.Gameplay.Jump.performed += OnJump;
        _Inputs.Gameplay.Jump.canceled += OnJump;
    }

    /// <summary>
    /// The same handlers are removed here, so disabling and re-enabling the player does not stack
    /// subscriptions.
    /// </summary>
    private void OnDisable()
    {
        _Inputs.Gameplay.Movement.performed -= OnMovement;
        _Inputs.Gameplay.Movement.canceled -= OnMovement;

        _Inputs.Gameplay.Jump.started -= OnJump;
        _Inputs.Gameplay.Jump.performed -= OnJump;
        _Inputs.Gameplay.Jump.canceled -= OnJump;

        _Inputs.Disable();
    }

    /// <summary>
    /// Canceled delivers a zero vector, so releasing the stick zeroes _Movement.
    /// </summary>
    public void OnMovement(InputAction.CallbackContext context)
    {
        _Movement = context.ReadValue<Vector2>();
    }

    public void OnJump(InputAction.CallbackContext context)
    {

        // Performed clears Jumping, so the extra impulse on Canceled is added only when the
        // release comes before Performed.
        switch (context.phase)
        {
            // Started: button pressed
            case InputActionPhase.Started:
                {
                    // The method keeps running after LoadScene, so a grounded player still gets
                    // the jump force in the same call.
                    if (PlayWin)
                    {
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                    else if (Health < 1)
                    {
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }

                    if (CanJump)
                    {
                        Jumping = true;
                        PlayerAnimCon.SetBool("BeginJump", true);
                        // _JumpForce is JumpPwr times 100, which is 1200 with the default 12, as
                        // last computed outside ramp mode.
                        _Rigidbody.AddForce(transform.up * _JumpForce);
                    }

                }
                break;

            //Performed:
            case InputActionPhase.Performed:
                if (Jumping)
                {
                    Jumping = false;
                }
                break;

            //Canceled: button released
            case InputActionPhase.Canceled:
                if (Jumping)
                {
                    Jumping = false;

                    _Rigidbody.AddForce(transform.up *  _JumpForce);
                }
                break;
        }


    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("DifBar") && DifTimer > 20)
        {
            DifTimer = 0;
            other.gameObject.SetActive(false);


            DifPoint++;

            Debug.Log("Dif = " + DifPoint);
        }

        // Turning off the collider stops repeat triggers while ObstacleCollide blinks the obstacle
        // out. The obstacle needs both components, or this call throws.
        if (other.CompareTag("Obstacle") && ObjTimer > 10)
        {
            ObjTimer = 0;
            CollideSlow = 20;

            other.GetComponent<ObstacleCollide>().Collided = true;

            other.GetComponent<BoxCollider2D>().enabled = false;

            Debug.Log("Obs Hit");
        }

        if (other.CompareTag("WinBox"))
        {
            PlayWin = true;
        }

        if (other.CompareTag("RampEnd"))
        {
            CamContainer.GetComponent<CameraMovement>().HaltEnemy = false;
            camLock = false;
            _MoveVar.y = -1f;
            _MoveVar.x = 2f;
            _Rigidbody.velocity = _MoveVar;
        }


        // The ramp is this trigger's parent, and its first child is the lerp target. Setting
        // DifControls stops the normal velocity updates.
        if (other.CompareTag("RampTrig"))
        {
            PlayerAnimCon.SetBool("ToRamp", true);
            CamContainer.GetComponent<CameraMovement>().HaltEnemy = true;
            Debug.Log(other.gameObject.transform.parent.name);
            CurRamp = other.gameObject.transform.parent.gameObject;
            t = 0;
            RampTriggered = true;
            if (DifControls == false)
            {
                DifControls = true;
            }
        }

        // Reaching the base stops the lerp, zeroes velocity and queues the launch for the next
        // physics step.
        if (other.CompareTag("RampBase"))
        {
            PlayerAnimCon.SetBool("OnRamp", true);

            if (RampTriggered)
            {
                RampTriggered = false;
            }

            if (DifControls == false)
            {
                DifControls = true;
            }

            CamContainer.GetComponent<CameraMovement>().HaltEnemy = true;

            camLock = true;

            RampBase = true;

            _MoveVar.y = 0;
            _MoveVar.x = 0;
            _Rigidbody.velocity = _MoveVar;
        }
    }

    /// <summary>
    /// StartTrick stays set until ramp mode ends in FixedUpdate.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("RampBase"))
        {
            PlayerAnimCon.SetBool("ToRamp", false);
            PlayerAnimCon.SetBool("OnRamp", false);
            PlayerAnimCon.SetBool("StartTrick", true);
        }
    }
}
