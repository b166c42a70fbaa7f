using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Holds the one thing the player can use right now (a door, a lever), set by the target's trigger
/// and cleared when the player leaves it, and shows it on the HUD's interact button with its
/// prompt. The player's interact action calls Interact, which uses the target after its fill time.
/// </summary>
public class InteractionManager : Singleton<InteractionManager>, IDestroyable
{
    public InteractionTarget Target;
    public float TimeToFill;

    /// <summary>
    /// The HUD's interact button and its label, hidden while there is no target.
    /// </summary>
    public GameObject Button;
    public TextMeshProUGUI Label;

    private Coroutine Filling;

    public void SetTarget(InteractionTarget target, float timeToFill, string prompt, bool showButton)
    {
        StopFilling();
        Target = target;
        TimeToFill = timeToFill;
        Label.text = prompt;
        Button.SetActive(showButton);
    }

    /// <summary>
    /// Only the current target can clear itself, so leaving one trigger does not drop another.
    /// </summary>
    public void ClearTarget(InteractionTarget target)
    {
        if (Target != target)
            return;

        StopFilling();
        Target = null;
        TimeToFill = 0;
        Button.SetActive(false);
    }

    /// <summary>
    /// A target that is not interactable right now (a door during its call) is kept but not used.
    /// </summary>
    public void Interact()
    {
        if (Target == null || Filling != null || !Target.Interactable)
            return;

        if (TimeToFill <= 0)
        {
            Target.Interact();
            return;
        }

        Filling = StartCoroutine(FillIE(Target));
    }

    /// <summary>
    /// The target is used only if it is still the current one when the fill completes.
    /// </summary>
    private IEnumerator FillIE(InteractionTarget target)
    {
        float Fill = 0;
        while (Fill < 1)
        {
            yield return null;
            Fill = Mathf.Clamp01(Fill + Time.deltaTime / TimeToFill);
        }
        Filling = null;
        if (Target == target)
            target.Interact();
    }

    private void StopFilling()
    {
        if (Filling != null)
            StopCoroutine(Filling);
        Filling = null;
    }
}
