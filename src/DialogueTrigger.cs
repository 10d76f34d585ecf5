/*
 * Starts its dialogue the first time the player touches it.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
            // Removes only this component, so the collider stays but can no longer start the
            // dialogue.
            Destroy(this);
        }
    }

}
