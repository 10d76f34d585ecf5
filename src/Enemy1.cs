/*
 * Makes an enemy hop back and forth, jumping whenever a countdown runs out and flipping direction
 * each time; touching the player resets them, and Hit stops the hopping.
 */
using UnityEngine;

public class Enemy1 : MonoBehaviour
{
    public float jumpStrength = 8f;
    public bool facingRight = false;
    public float speed;
    public float waitTime = 1f;
    private float waitTimer;

    [SerializeField] private LayerMask _PlatformLayer;

    private Rigidbody2D rb;
    private BoxCollider2D box;
    private bool jumping = false;
    private bool paused = false;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<CharacterController>().Reset();
        }
    }

    private void Update()
    {
        if (!paused)
        {
            // waitTimer starts at 0, so the first unpaused frame makes it negative and the enemy
            // jumps at once, then every waitTime seconds.
            if (waitTimer >= 0)
            {
                waitTimer -= Time.deltaTime;
            }

            if (waitTimer < 0)
            {
                jumping = true;
                // With facingRight false, the first jump goes left, the next right.
                int dir = facingRight ? 1 : -1;
                // Adds to the current velocity rather than replacing it.
                rb.velocity += new Vector2(speed * dir, jumpStrength);
                waitTimer = waitTime;
                facingRight = !facingRight;
            }
        }
    }

    public void Hit()
    {
        paused = true;
    }


    private bool IsGrounded()
    {
        // Any platform-layer hit within half the box's height below counts as grounded.
        RaycastHit2D raycastHit = Physics2D.BoxCast(box.bounds.center, box.bounds.size, 0f, Vector2.down, box.bounds.extents.y, _PlatformLayer);
        return raycastHit.collider != null;
    }
}
