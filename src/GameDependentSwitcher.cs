/*
 * Holds two per-game activation flags and an editor-only flag, with no behaviour.
 */
using UnityEngine;

public class GameDependentSwitcher : MonoBehaviour
{
    public bool ActiveInZD1 = false;
    public bool ActiveInZD2 = false;

    public bool EditorOnlyFlag = false;
}
