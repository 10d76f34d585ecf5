/*
 * Moves a projectile sideways at a constant speed and destroys it on any trigger contact outside
 * layer 9, first reloading the scene if that contact is tagged Player.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public float speed;
    bool right;

    public void Init(bool right) {
        // A speed set positive in the editor turns negative here, so the bullet travels left when
        // right is false.
        if (!right) speed *= -1;
    }
    // Update is called once per frame
    void Update() {
        transform.position += new Vector3(speed, 0) * Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.layer == 9) { return; }

        if (collision.gameObject.tag == "Player") {
            collision.gameObject.GetComponent<CharacterController>().Reset();
            Destroy(gameObject);
        }
        else {
            Destroy(gameObject);
        }

    }
}
