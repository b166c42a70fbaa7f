/*
 * Base for trigger-driven interactables: once the loader reports it is loaded, it runs the
 * subclass Init, then sends trigger entries to isPlayer or NotPlayer and reports player exits to
 * the interaction manager. The Interactable flag gates player handling and, when cleared,
 * withdraws this target from the manager. Interact fires the onInteract event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public abstract class InteractionTarget : MonoBehaviour
{
    public UnityEvent onInteract;

    bool _Interactable = false;
    public bool Interactable
    {
        get { return _Interactable; }

        // Fires onInteractableChanged on every assignment, even when the value is unchanged.
        set
        {
            _Interactable = value;
            if (!value)
                InteractionManager.GetInstance().ClearTarget(this);
            if (onInteractableChanged != null)
                onInteractableChanged();
        }
    }
    public System.Action onInteractableChanged;

    public float TimeToFill = 0.0f;

    protected abstract void Init();

    /// <summary>
    /// Polls once per frame, so Init runs exactly once, on the first frame isLoaded is true.
    /// </summary>
    private IEnumerator Start()
    {
        while (!LoadGameplayComponent.GetInstance().isLoaded)
        {
            yield return null;
        }
        Init();
        yield break;
    }

    public abstract void isPlayer();

    public abstract void NotPlayer(Collider other);

    private void OnTriggerEnter(Collider other)
    {
        // A player arriving while not interactable falls through to NotPlayer.
        if (other.tag == "Player" && Interactable)
        {
            isPlayer();
            return;
        }
        NotPlayer(other);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
            InteractionManager.GetInstance().ClearTarget(this);
    }

    public virtual void Interact(bool byscript = false)
    {
        onInteract.Invoke();
    }

    public abstract void Drop();
}
