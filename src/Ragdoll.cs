/*
 * Switches a character between animation-driven and physics-driven bodies. Awake gathers the child
 * rigidbodies, joints and linkers. The isRagdoll setter flips isKinematic on the bodies. Turning
 * it on also starts two coroutines: one zeroes velocities a frame later, the other turns ragdoll
 * off after SleepTimer seconds. DestroyRagdoll removes the physics components for good.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ragdoll : MonoBehaviour
{

    Animator Animator;
    AI_Agent aiAgent;
    NavMeshAgent agent;

    public bool RemoveRagdoll = true;

    List<Rigidbody> Bodies = new List<Rigidbody>();
    List<CharacterJoint> Joints = new List<CharacterJoint>();
    List<AutoLinkJoint> Linkers = new List<AutoLinkJoint>();

    public float SleepTimer = 5f;

    /// <summary>
    /// Starts true so that the first OnEnable, which sets false, really runs the setter and makes
    /// every collected body kinematic.
    /// </summary>
    bool State = true;

    public bool isRagdoll
    {
        get { return State; }

        set
        {
            // Only a real change does anything, so repeated sets do not restart the coroutines.
            if (value != State)
            {
                if (value == true)
                {
                    foreach (var item in Bodies)
                    {
                        item.isKinematic = false;
                    }

                    // Coroutines start only on an active, enabled component. Otherwise the bodies
                    // go non-kinematic with no velocity reset and no timer.
                    if (isActiveAndEnabled) StartCoroutine(RagdollFix());

                    if (isActiveAndEnabled) StartCoroutine(sTimer());
                }

                if (value == false)
                {
                    foreach (var item in Bodies)
                    {
                        item.isKinematic = true;
                    }
                }

                State = value;
            }

        }
    }

    void Awake()
    {
        Animator = Animator ?? GetComponent<Animator>();
        aiAgent = aiAgent ?? GetComponent<AI_Agent>();
        agent = agent ?? GetComponent<NavMeshAgent>();

        Bodies.Clear();

        Bodies.AddRange(GetComponentsInChildren<Rigidbody>());
        Joints.AddRange(GetComponentsInChildren<CharacterJoint>());
        Linkers.AddRange(GetComponentsInChildren<AutoLinkJoint>());
    }

    void OnEnable()
    {
        Animator.enabled = true;

        isRagdoll = false;
    }

    IEnumerator sTimer()
    {
        yield return new WaitForSeconds(SleepTimer);
        // Returns the bodies to kinematic but leaves the Animator and NavMeshAgent disabled, as
        // ToRagdollExplode left them.
        isRagdoll = false;
    }

    public void ToRagdoll()
    {
    }

    public void ToRagdollExplode()
    {
        Animator.enabled = false;
        agent.enabled = false;
        isRagdoll = true;
    }

    IEnumerator RagdollFix()
    {
        // Waits one frame, then clears the velocity of every body so the ragdoll starts from rest.
        yield return null;
        foreach (var r in Bodies)
        {
            r.velocity = Vector3.zero;
            r.angularVelocity = Vector3.zero;
        }
    }

    public void DestroyRagdoll()
    {
        if (RemoveRagdoll)
        {
            Bodies.Clear();
            Joints.Clear();
            Linkers.Clear();

            // The lists are rebuilt from the current children before removal. Linkers and joints
            // are destroyed before the rigidbodies they hang on, and Destroy takes effect at the
            // end of the frame.
            Bodies.AddRange(GetComponentsInChildren<Rigidbody>());
            Joints.AddRange(GetComponentsInChildren<CharacterJoint>());
            Linkers.AddRange(GetComponentsInChildren<AutoLinkJoint>());

            foreach (var l in Linkers)
            {
                Destroy(l);
            }

            foreach (var j in Joints)
            {
                Destroy(j);
            }

            foreach (var r in Bodies)
            {
                // Rigidbodies on objects whose name contains "knee" (case-sensitive) are kept.
                if (!r.gameObject.name.Contains("knee"))
                {
                    Destroy(r);
                }

            }
        }
    }
}
