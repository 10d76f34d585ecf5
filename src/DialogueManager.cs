/*
 * Queues a dialogue's sentences and sound names, freezes time while the box is open, and shows one
 * sentence per left click with its matching sound. Both queues are dequeued together, so the two
 * arrays stay paired by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    Queue<string> sentences;
    Queue<string> sounds;

    public Text dialogText;
    public Animator animator;

    void Start()
    {

        sentences = new Queue<string>();
        sounds = new Queue<string>();
    }

    private void Update()
    {
        // Clicks are read even with no dialogue open; with empty queues they only call EndDialogue
        // again.
        if (Input.GetMouseButtonDown(0))
        {
            DisplayNextSentence();
        }
    }

    public void StartDialogue(Dialogue dialogue)
    {
        // Unscaled time lets the box animate while timeScale is 0.
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        animator.SetBool("IsOpen", true);

        // CharacterController treats timeScale 0 as paused and ignores input until EndDialogue.
        Time.timeScale = 0;

        sentences.Clear();
        sounds.Clear();



        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);

        }

        foreach (string sound in dialogue.soundClipNames)
        {
            sounds.Enqueue(sound);
        }


        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        // Sounds are dequeued in step with sentences, so entry i of each array is shown and played
        // together.
        string sentence = sentences.Dequeue();
        string sound = sounds.Dequeue();

        SFXManager.PlaySound(sound);


        dialogText.text = sentence;


    }

    public void EndDialogue()
    {
        // Setting 1 resumes the player controller.
        Time.timeScale = 1;
        animator.SetBool("IsOpen", false);

    }
}
