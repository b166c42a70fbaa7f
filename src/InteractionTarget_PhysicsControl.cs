/*
 * Trigger target that, when interacted with, hands its Rigidbody to physics. After 1.5 seconds it
 * plays the Death1 state on BossAnimator, sends shake messages and a script step, and, if a clip
 * is set, asks the main camera to play a sound by clip name. Init sets interactability from
 * InteractableByDefault.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractionTarget_PhysicsControl : InteractionTarget
{
    public bool InteractableByDefault = true;
    public bool NextScriptStep = false;

    public Animator BossAnimator;

    public string text;

    public AudioClip InteractSound;

    protected override void Init()
    {
        Interactable = InteractableByDefault;
    }

    public override void isPlayer()
    {
        // Shows the configured text as the prompt label.
        InteractionManager.GetInstance().SetTarget(this, TimeToFill, text, true);
    }

    public override void NotPlayer(Collider other)
    {
    }

    /// <summary>
    /// Does not call the base, so onInteract is not invoked; neither Interactable nor byscript is
    /// checked here.
    /// </summary>
    public override void Interact(bool byscript = false)
    {
        if (isActiveAndEnabled)
        {
            StartCoroutine(BossKiller());
        }
    }

    IEnumerator BossKiller()
    {
        Interactable = false;
        InteractionManager.GetInstance().ClearTarget(this);
        // Turning off isKinematic lets physics move the object during the 1.5 second wait.
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        yield return new WaitForSeconds(1.5f);
        BossAnimator.CrossFade(Animator.StringToHash("Base.Death1"), 0.1f);
        // SendMessage calls these methods by name on the components of the ScriptEditor's
        // GameObject.
        ScriptEditor.GetInstance().SendMessage("SetShakeAmplitude", 1f);
        ScriptEditor.GetInstance().SendMessage("Shake", 2f);
        ScriptEditor.GetInstance().NextStep();
        if (InteractSound != null)
            Camera.main.SendMessage("PlaySound", InteractSound.name);
    }

    public override void Drop()
    {

    }

    public void Enable()
    {
        // Goes through the property so the manager clearing and the change callback still happen.
        Interactable = true;
    }

    public void Disable()
    {
        Interactable = false;
    }
}
