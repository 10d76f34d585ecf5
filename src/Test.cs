using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pressing Jump loads the intro scene.
/// </summary>
public class Test : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Jump"))
        {
            // The scene is loaded by name, so it must be in the build settings.
            SceneManager.LoadScene("1Intro");
        }
    }
}
