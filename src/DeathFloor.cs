/*
 * Reloads the current scene through CharacterController.Reset when a Player-tagged object enters
 * this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathFloor : MonoBehaviour
{ 
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<CharacterController>().Reset();
        }
        
    }
}
