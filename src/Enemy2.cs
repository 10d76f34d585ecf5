/*
 * Shoots a bullet in its facing direction every waitTime seconds and reloads the scene when the
 * player collides with its body.
 */
using UnityEngine;

public class Enemy2 : MonoBehaviour {
    public bool facingRight = false;
    public GameObject bullet;
    public float waitTime = 1.0f;

    private float waitTimer;


    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Player") {
            collision.gameObject.GetComponent<CharacterController>().Reset();
        }
    }


    // Update is called once per frame
    void Update() {
        // waitTimer starts at 0, so the first shot comes on the first frame and later ones every
        // waitTime seconds.
        if (waitTimer >= 0)
            waitTimer -= Time.deltaTime;

        if (waitTimer < 0) {
            GameObject b = Instantiate(bullet, transform.position, Quaternion.identity);
            // Passes facing so Bullet.Init can flip the bullet's speed sign.
            b.GetComponent<Bullet>().Init(facingRight);
            waitTimer = waitTime;
        }

    }



    public void Hit() { }
}
