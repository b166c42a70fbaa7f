using UnityEngine;

/// <summary>
/// A linker on a ragdoll bone; Ragdoll removes these linkers with the joints.
/// </summary>
public class AutoLinkJoint : MonoBehaviour
{
}
