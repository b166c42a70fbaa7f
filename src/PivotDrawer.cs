/*
 * Declares a component with no members or behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PivotDrawer : MonoBehaviour
{
}
