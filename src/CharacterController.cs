/*
 * Reads movement, jump and attack input each frame while timeScale is nonzero and steers the
 * Rigidbody2D toward a run target with SmoothDamp. A quick second press in the same direction adds
 * a dash impulse. Fire spawns an attack prefab whose Head and Cord report back through
 * AttackCollision. Four countdown timers tick down while nonnegative, and any negative value means
 * ready. IsGrounded answers a box cast and also updates the jump state, so the number and order of
 * its calls in Update matter; Reset reloads the scene for the other scripts that end a life.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterController : MonoBehaviour
{
    [Range(1, 20)]
    [SerializeField]
    private float _JumpVelocity = 10f;

    /// <summary>
    /// Grace period in seconds after leaving a ledge during which Jump still works; IsGrounded
    /// starts it on the first airborne frame.
    /// </summary>
    [SerializeField]
    private float _JumpForgiveness;
    private float _JumpForgivenessTimer;

    /// <summary>
    /// Multiplies _JumpVelocity for the air jump, so a strength of 0.8 with velocity 10 gives an
    /// upward speed of 8.
    /// </summary>
    [SerializeField]
    private float _DoubleJumpStrength;
    /// <summary>
    /// _Jumping is set by Jump and by IsGrounded once the grace period runs out; _DoubleJump is
    /// rearmed only on ground contact and spent by the air jump.
    /// </summary>
    private bool _Jumping;
    private bool _DoubleJump;
    /// <summary>
    /// Public unlock flags; dashing and the air jump are refused while these are false.
    /// </summary>
    public bool dash;
    public bool doubleJump;

    /// <summary>
    /// Added to the collider's half height to get the cast distance, so a half height of 1 with
    /// -0.5 casts 0.5 units down.
    /// </summary>
    [SerializeField]
    private float _GroundedHeightCorrection = -.5f;
    /// <summary>
    /// Gravity is added (multiplier - 1) extra times, so 2.5 makes falls feel 2.5 times heavier and
    /// 2 makes a released jump stop rising twice as fast.
    /// </summary>
    [SerializeField]
    private float _FallMultiplier = 2.5f;
    [SerializeField]
    private float _LowJumpMultiplier = 2f;

    [SerializeField]
    private float _RunSpeed = 40f;

    [SerializeField]
    private LayerMask _PlatformLayer;

    [Range(0, .3f)]
    [SerializeField]
    private float _MovementSmoothing = .05f;
    
    [SerializeField]
    private float _DoubleTapPeriod;

    [SerializeField]
    private float _DashCooldown;
    [SerializeField]
    private float _DashDistance;

    [SerializeField]
    private float _AttackCooldown;

    /// <summary>
    /// Each of these is restarted by assigning its period and is ready once below zero.
    /// </summary>
    private float _DashTimer;
    private float _AttackTimer;
    private float _DoubleTapTimer;
    /// <summary>
    /// _LastHorizontal is last frame's raw axis, used to tell a fresh press from a held key;
    /// _LastHorizontalInput is the last pressed direction, cleared when the double-tap window
    /// closes.
    /// </summary>
    private float _LastHorizontal;
    private int _LastHorizontalInput;
    private bool _wasGrounded;

    /// <summary>
    /// SmoothDamp's running velocity; it must persist between frames for the smoothing to work.
    /// </summary>
    private Vector3 _Velocity = Vector3.zero;

    private Rigidbody2D _Rigidbody;
    private BoxCollider2D _BoxCollider;

    private const int NONE = 0;
    private const int LEFT = -1;
    private const int RIGHT = 1;

    
    /// <summary>
    /// Public because Head reads it to choose the attack's direction.
    /// </summary>
    public bool _FacingRight = true;
    public GameObject AttackPrefab;
    public Animator animator;

    bool pause;
    private void Awake()
    {
        _Rigidbody = GetComponent<Rigidbody2D>();
        _BoxCollider = GetComponent<BoxCollider2D>();
    }

    public void Update()
    {
        // Stopped time (an open dialogue) pauses the controller, so no input is read.
        pause = Time.timeScale == 0;
        if (!pause)
        {

            // Counting stops once a timer goes negative, so each one settles just below zero
            // instead of sliding lower.
            if (_DashTimer >= 0)
            {
                _DashTimer -= Time.deltaTime;
            }

            if (_AttackTimer >= 0)
            {
                _AttackTimer -= Time.deltaTime;
            }

            if (_DoubleTapTimer >= 0)
            {
                _DoubleTapTimer -= Time.deltaTime;
            }

            if (_JumpForgivenessTimer >= 0)
            {
                _JumpForgivenessTimer -= Time.deltaTime;
            }

            if (_DoubleTapTimer < 0)
            {
                _LastHorizontalInput = NONE;
            }

            float move_right = Input.GetAxisRaw("Horizontal") * _RunSpeed / 60f;
            // The horizontal target is the run speed per 1/60 s frame, times 10. At 40 run speed
            // that gives 40/60*10 = 6.67, whatever the frame time.
            Vector3 vector_move_right = new Vector2(move_right * 10f, _Rigidbody.velocity.y);

            // Track double "tap" for dashing
            if (Mathf.Abs(_LastHorizontal) < 0.1f && Input.GetAxisRaw("Horizontal") > 0.7f)
            {
                // Dashes only on a second rightward press within the window, with the cooldown
                // spent and dash unlocked; the impulse goes into the target, so SmoothDamp turns
                // it into a burst.
                if (_LastHorizontalInput == RIGHT && _DashTimer < 0 && dash)
                {
                    vector_move_right += new Vector3(_DashDistance, 0);
                    _DashTimer = _DashCooldown;
                    SFXManager.PlaySound("dash");
                }

                // Every fresh press reopens the window, including one that just dashed.
                _DoubleTapTimer = _DoubleTapPeriod;
                _LastHorizontalInput = RIGHT;
            }
            else if (Mathf.Abs(_LastHorizontal) < 0.1f && Input.GetAxisRaw("Horizontal") < -0.7f)
            {
                if (_LastHorizontalInput == LEFT && _DashTimer < 0 && dash)
                {
                    vector_move_right += new Vector3(-_DashDistance, 0);
                    _DashTimer = _DashCooldown;
                    SFXManager.PlaySound("dash");
                }

                _DoubleTapTimer = _DoubleTapPeriod;
                _LastHorizontalInput = LEFT;
            }

            // While an attack is active the player is held in place.
            if (_AttackTimer < 0)
            {
                _Rigidbody.velocity = Vector3.SmoothDamp(_Rigidbody.velocity, vector_move_right, ref _Velocity, _MovementSmoothing);
            }
            else
            {
                _Rigidbody.velocity = Vector3.zero;
            }

            // Stored after the tap checks so the next frame compares against this frame's input.
            _LastHorizontal = Input.GetAxisRaw("Horizontal");

            if ((move_right > 0 && !_FacingRight) || (move_right < 0 && _FacingRight))
            {
                // Turn around
                if (_AttackTimer < 0)
                {
                    Flip();
                }
            }

            // The player stays frozen for the whole attack, because _AttackTimer gets the same
            // cooldown that Head uses as its lifetime, unless a platform hit ends it early.
            if(IsGrounded() && _AttackTimer < 0 && Input.GetButtonDown("Fire1"))
            {
                GameObject head = Instantiate(AttackPrefab, new Vector3(transform.position.x, transform.position.y + 10.75f), Quaternion.identity);
                head.transform.position = new Vector3(transform.position.x, transform.position.y + 10.75f);
                head.transform.Find("Head").GetComponent<Head>().Initialize(gameObject, _AttackCooldown);
                head.transform.Find("Coil").GetComponent<Cord>().Initialize(gameObject);
                _AttackTimer = _AttackCooldown;
                SFXManager.PlaySound("attack");
            }

            // Handle jumping
            if (IsGrounded() && Input.GetButtonDown("Jump"))
            {
                Jump(1); // single jump
            }
            else
            {
                // Coyote jump: airborne, not yet marked jumping, and still inside the grace
                // window.
                if(!_Jumping && _JumpForgivenessTimer > 0 && Input.GetButtonDown("Jump"))
                {
                    Debug.Log("Jump");
                    Jump(1); // forgiveness jump
                } else if (_Jumping && _DoubleJump && Input.GetButtonDown("Jump") && doubleJump)
                {
                    Jump(_DoubleJumpStrength); // double jump
                    _DoubleJump = false;
                }

                // Extra gravity is applied only on frames that did not take the ground-jump
                // branch.
                if (_Rigidbody.velocity.y < 0)
                {
                    _Rigidbody.velocity += Vector2.up * Physics2D.gravity.y * (_FallMultiplier - 1) * Time.deltaTime;
                }
                else if (_Rigidbody.velocity.y > 0 && !Input.GetButton("Jump"))
                {
                    _Rigidbody.velocity += Vector2.up * Physics2D.gravity.y * (_LowJumpMultiplier - 1) * Time.deltaTime;
                }
            }

            // Lets the next IsGrounded call detect the first frame in the air.
            _wasGrounded = IsGrounded();

            animator.SetFloat("speed", Mathf.Abs(_Rigidbody.velocity.x));
            animator.SetFloat("attack", _AttackTimer);
            animator.SetBool("isJumping", _Jumping);
        }
    }

    /// <summary>
    /// A "platform" hit makes the attack timer negative so movement resumes at once; an "enemy" hit
    /// destroys the touched object; other names do nothing.
    /// </summary>
    public void AttackCollision(string colliderName, Collider2D collider)
    {
        if (colliderName == "platform")
        {
            _AttackTimer = -1;
        }else if (colliderName == "enemy")
        {
            Destroy(collider.gameObject);
        }
    }

    /// <summary>
    /// Clearing vertical speed first gives every jump the same height, whatever the current fall
    /// speed.
    /// </summary>
    void Jump(float strenth)
    {
        // jump!

        _Jumping = true;
        _Rigidbody.velocity = new Vector3(_Rigidbody.velocity.x, 0);
        _Rigidbody.velocity += Vector2.up * _JumpVelocity * strenth;
        SFXManager.PlaySound("jump");
    }

    public void Reset()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Rising faster than 0.1 never counts as grounded, so the takeoff frames after Jump keep
    /// _Jumping and leave _DoubleJump alone.
    /// </summary>
    bool IsGrounded()
    {
        if(_Rigidbody.velocity.y > 0.1f)
        {
            return false;
        }
        // Casts the collider's own box downward against the platform layer mask only.
        RaycastHit2D raycastHit = Physics2D.BoxCast(_BoxCollider.bounds.center, _BoxCollider.bounds.size, 0f, Vector2.down, _BoxCollider.bounds.extents.y + _GroundedHeightCorrection, _PlatformLayer);
        if (raycastHit.collider)
        {
            // currently on the ground
            _Jumping = false;
            _DoubleJump = true;
        } else if (_wasGrounded)
        {
            // first frame in air
            _JumpForgivenessTimer = _JumpForgiveness;
        } else if (_JumpForgivenessTimer < 0)
        {
            // no longer able to "forgive" the inmentment jumps
            _Jumping = true;
        }
        return raycastHit.collider != null;
    }

    void Flip()
    {
        _FacingRight = !_FacingRight;
        // Only the child model rotates, so the root and its collider keep their orientation.
        transform.Find("PlayerModel").transform.Rotate(0f, 180f, 0f, Space.Self);
    }
}
