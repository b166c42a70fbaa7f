/*
 * Singleton that drives a modal dialogue panel. ShowDialogue plays a bell sound through the main
 * camera and looks up the actor's sprite and name in ActorList. It then fills the panel, shows OK
 * or the Next and Skip buttons, and pauses game time. OK and Skip are the two ways out: each hides
 * the panel, restores a time scale of 1, and tells ScriptEditor to go on. OK moves to the next
 * step, and Skip skips the rest of the dialogue.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Dialogue : Singleton<Dialogue>
{
    [System.Serializable]
    public enum Actors
    {
        SarahDirt,
        SarahDirtAgressive,
        SarahDirtTaunt,
        SarahClean,

        DrHiggs,
        KobyParker,

        Logo,
        BrianJones
    }

    [System.Serializable]
    public class Actor
    {
        public string ActorName;
        public Actors ActorID;
        public Sprite ActorSprite;
    }


    public GameObject DualogueObject;
    public Image ActorIamge;
    public TextMeshProUGUI ActorName;
    public TextMeshProUGUI Message;
    public GameObject OkButton;
    public GameObject NextButton;
    public GameObject SkipButton;

    public List<Actor> ActorList = new List<Actor>();

    /// <summary>
    /// Shows dialogue
    /// </summary>
    /// <param name="actor">Actor to show</param>
    /// <param name="message">Message to show</param>
    /// <param name="DialogueNext">Show next and skip buttons instead of OK</param>
    public void ShowDialogue(Actors actor, string message, bool DialogueNext = false)
    {
        Camera.main.SendMessage("PlaySound", "Bell");

        Actor a = null;
        for (int i = 0; i < ActorList.Count; i++)
            if (ActorList[i].ActorID == actor) a = ActorList[i];
        if (a == null)
        {
            // The bell has already played, but the panel is left as it was and time is not paused.
            Dispather.GetInstance().Logger.WriteLog("Cannot find ", actor.ToString(), " actor");
            return;
        }
        ActorIamge.sprite = a.ActorSprite;

        ActorName.text = a.ActorName;

        Message.text = message;

        // A single message gets only OK, while a chained message (DialogueNext true) gets Next and
        // Skip instead.
        OkButton.SetActive(!DialogueNext);
        NextButton.SetActive(DialogueNext);
        SkipButton.SetActive(DialogueNext);

        DualogueObject.SetActive(true);

        // Time scale 0 freezes gameplay until OK or Skip sets it back to 1.
        TimeController.GetInstance().SetTimeScale(0, false);
    }

    public void OK()
    {
        Camera.main.SendMessage("PlaySound", "Dialogue");

        DualogueObject.SetActive(false);
        TimeController.GetInstance().SetTimeScale(1, true);

        ScriptEditor.GetInstance().NextStep();
    }

    public void Skip()
    {
        Camera.main.SendMessage("PlaySound", "Dialogue");

        DualogueObject.SetActive(false);
        TimeController.GetInstance().SetTimeScale(1, true);

        ScriptEditor.GetInstance().SkipDialogue();
    }
}
