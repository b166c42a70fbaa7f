/*
 * Invokes an inspector-configured UnityEvent when a collider whose tag equals TagFilter enters
 * this object's sphere trigger.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;

[RequireComponent(typeof(SphereCollider))]
public class AutoPick : MonoBehaviour,IEventSystemHandler {

    public string TagFilter = "Player";
    [Serializable]
    public class TriggerEnter : UnityEvent
    { }
    [SerializeField]
    private TriggerEnter OnTrigger = new TriggerEnter();
    void OnTriggerEnter(Collider other)
    {
        // The tag comparison is an exact, case-sensitive string match.
        if(other.tag == TagFilter)
        {
            OnTrigger.Invoke();
        }
    }
}
