/*
 * Keeps one SFX-tagged audio object alive across scene loads and plays clips by short name through
 * a single static AudioSource. Start loads every clip from Resources into static fields. PlaySound
 * maps a name to its clip and plays it as a one-shot, so overlapping sounds layer instead of
 * cutting each other off. Because everything is static, any script can call PlaySound without a
 * reference, but only after an instance's Start has loaded the clips and the source.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour
{
    /// <summary>
    /// Static fields shared by every caller; line1 to line14 are the clips for dialogue lines,
    /// reached through the numeric names in Dialogue.soundClipNames.
    /// </summary>
    public static AudioClip jumpSound, attackSound, dashSound, line1, line2, line3, line4, line5, line6, line7, line8, line9, line10, line11, line12, line13, line14;
    static AudioSource audioSrc;
    
    void Awake()
    {
        // The search includes this object, so more than one match means an earlier copy survived a
        // scene load and this newer one removes itself.
        GameObject[] SFXObj = GameObject.FindGameObjectsWithTag("SFX");

        if (SFXObj.Length > 1)
        {
            Destroy(this.gameObject);
        }

        // Lets the surviving instance and its AudioSource persist, so sounds keep playing across
        // scene changes.
        DontDestroyOnLoad(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Resources.Load finds assets by path inside a Resources folder, without extension, and
        // the names must match exactly, as with the capitalised "Dash" asset that callers reach as
        // "dash".
        attackSound = Resources.Load<AudioClip> ("attack");
        jumpSound = Resources.Load<AudioClip> ("jump");
        dashSound = Resources.Load<AudioClip>("Dash");
        line1 = Resources.Load<AudioClip>("Line #1");
        line2 = Resources.Load<AudioClip>("Line #2");
        line3 = Resources.Load<AudioClip>("Line #3");
        line4 = Resources.Load<AudioClip>("Line #4");
        line5 = Resources.Load<AudioClip>("Line #5");
        line6 = Resources.Load<AudioClip>("Line #6");
        line7 = Resources.Load<AudioClip>("Line #7");
        line8 = Resources.Load<AudioClip>("Line #8");
        line9 = Resources.Load<AudioClip>("Line #9");
        line10 = Resources.Load<AudioClip>("Line #10");
        line11 = Resources.Load<AudioClip>("Line #11");
        line12 = Resources.Load<AudioClip>("Line #12");
        line13 = Resources.Load<AudioClip>("Line #13");
        line14 = Resources.Load<AudioClip>("Line #14");
        // PlaySound plays every clip through this one component.
        audioSrc = GetComponent<AudioSource> ();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Accepts "attack", "jump", "dash" and "1" through "14"; any other name, null included,
    /// matches no case and plays nothing.
    /// </summary>
    public static void PlaySound (string clip)
    {
        switch(clip)
        {
            case "attack":
                audioSrc.PlayOneShot(attackSound);
                break;
            case "jump":
                audioSrc.PlayOneShot(jumpSound);
                break;
            case "dash":
                audioSrc.PlayOneShot(dashSound);
                break;
            // The numbered names are the strings DialogueManager dequeues from soundClipNames.
            case "1":
                audioSrc.PlayOneShot(line1);
                break;
            case "2":
                audioSrc.PlayOneShot(line2);
                break;
            case "3":
                audioSrc.PlayOneShot(line3);
                break;
            case "4":
                audioSrc.PlayOneShot(line4);
                break;
            case "5":
                audioSrc.PlayOneShot(line5);
                break;
            case "6":
                audioSrc.PlayOneShot(line6);
                break;
            case "7":
                audioSrc.PlayOneShot(line7);
                break;
            case "8":
                audioSrc.PlayOneShot(line8);
                break;
            case "9":
                audioSrc.PlayOneShot(line9);
                break;
            case "10":
                audioSrc.PlayOneShot(line10);
                break;
            case "11":
                audioSrc.PlayOneShot(line11);
                break;
            case "12":
                audioSrc.PlayOneShot(line12);
                break;
            case "13":
                audioSrc.PlayOneShot(line13);
                break;
            case "14":
                audioSrc.PlayOneShot(line14);
                break;
        }
    }
}
