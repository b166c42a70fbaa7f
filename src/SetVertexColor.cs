/*
 * Declares an empty MonoBehaviour component with no members of its own.
 */
using UnityEngine;

public class SetVertexColor : MonoBehaviour
{
}
