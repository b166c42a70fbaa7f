/*
 * Editor-creatable asset that bundles a list of ScriptEditor script steps with a list of dialogue
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Script")]
public class GameScript : ScriptableObject
{
    public List<ScriptEditor.Script> Script = new List<ScriptEditor.Script>();
    public List<ScriptEditor.DialogueEntry> Dialogues = new List<ScriptEditor.DialogueEntry>();
}
