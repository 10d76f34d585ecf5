/*
 * Stretches the cord between the player and the attack head each frame, scaling its width to their
 * horizontal gap and centering it between them at the head's height.
 */
using UnityEngine;

public class Cord : MonoBehaviour
{
    GameObject Player;
    public GameObject AttackHead;


    /// <summary>
    /// Must run before the first Update, which reads Player.
    /// </summary>
    public void Initialize(GameObject player)
    {
        Player = player;
        transform.position = player.transform.position;
    }

    private void Update()
    {
        float xPos1 = Player.GetComponent<BoxCollider2D>().bounds.center.x;

        float xPos2 = AttackHead.GetComponent<MeshRenderer>().bounds.center.x;

        float diff = Mathf.Abs(xPos1 - xPos2);

        // With the player at x 2 and the head at x 6, the cord gets width 4 and sits at x 4.
        transform.localScale = new Vector3(diff, transform.localScale.y);

        transform.position = new Vector3((xPos1 + xPos2) / 2, AttackHead.transform.position.y);
    }

}
