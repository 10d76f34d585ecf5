using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scene named by nextScene when a Player-tagged object enters.
/// </summary>
public class Exit : MonoBehaviour {

	public string nextScene;

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.gameObject.tag == "Player") {
			SceneManager.LoadScene (nextScene);
		}
	}
}
