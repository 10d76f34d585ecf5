/*
 * Moves the attack head sideways at attackSpeed, keeping it 0.75 above the player. When its
 * lifetime ends, or when it touches layer 8 or 9, it destroys its parent object, which also holds
 * the cord. Contacts on those layers are reported to the player's AttackCollision as "platform"
 * and "enemy".
 */
using UnityEngine;


public class Head : MonoBehaviour
{
    GameObject Player;

    public bool facingRight = true;
    public float attackSpeed;

    float lifeTime;
    bool pause;

    /// <summary>
    /// CharacterController calls this right after spawning, with the attack cooldown as the
    /// lifetime; if the player faces left, the speed is negated and the head turned around.
    /// </summary>
    public void Initialize(GameObject player, float life_time)
    {
        Player = player;
        transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y + .75f);
        lifeTime = life_time;
        

        CharacterController playerController = player.GetComponent<CharacterController>();
        
        transform.position = player.transform.position;

        if (!playerController._FacingRight)
        {
            attackSpeed *= -1;
            transform.Rotate(0f, 180f, 0f, Space.Self);
        }
    }
    /// <summary>
    /// Start runs after Initialize in the spawn frame, so Player is already set here.
    /// </summary>
    void Start() {       
        transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y + .75f);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        
        Debug.Log(collision.gameObject.layer);
        // Other layers pass through without effect.
        if(collision.gameObject.layer == 8)
        {
            Player.GetComponent<CharacterController>().AttackCollision("platform", collision);
            Destroy(transform.parent.gameObject);
        } else if (collision.gameObject.layer == 9)
        {
            Destroy(transform.parent.gameObject);
            Player.GetComponent<CharacterController>().AttackCollision("enemy", collision);
        }
        
    }

    
    // Update is called once per frame
    void Update()
    {
        if (!pause)
        {

            lifeTime -= Time.deltaTime;

            // With attackSpeed 10 and the player facing left, the head moves 10 units per second
            // to the left until the lifetime reaches zero.
            if (lifeTime < 0)
            {
                Destroy(transform.parent.gameObject);
            }
            else
                transform.position = new Vector3(transform.position.x + attackSpeed * Time.deltaTime, Player.transform.position.y + .75f);
        }

    }
}
