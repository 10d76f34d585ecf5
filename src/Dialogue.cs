/*
 * Paired arrays: DialogueManager plays soundClipNames[i] together with sentences[i].
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{

    [TextArea(1, 4)]
    public string[] sentences;

    public string[] soundClipNames;
}
