using UnityEngine;

/// <summary>
/// Links the CharacterJoint on this bone to the nearest Rigidbody above it, so a ragdoll's joints
/// need no hand wiring. Ragdoll removes these linkers with the joints.
/// </summary>
public class AutoLinkJoint : MonoBehaviour
{
    private void Awake()
    {
        CharacterJoint joint = GetComponent<CharacterJoint>();
        if (joint == null || transform.parent == null)
            return;

        joint.connectedBody = transform.parent.GetComponentInParent<Rigidbody>();
    }
}
