using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Runs the level's script: its steps in order, from the level's script data
/// (BinaryGameDatAsset, a BinaryGameScript written by BinarySerializer). A step either does its
/// work and moves on, or waits: for the dialogue box to be closed, or for a scene object (a door
/// being called, a lever being used) to call NextStep. When the last step is done the level is
/// complete.
/// </summary>
public class ScriptEditor : Singleton<ScriptEditor>, IDestroyable
{
    /// <summary>
    /// The level data holds each step's type as its int value, so the values must stay.
    /// </summary>
    public enum StepType
    {
        /// <summary>Shows DialogueCount entries from Dialogue on, one per NextStep.</summary>
        Dialogue,
        /// <summary>Waits until something in the scene calls NextStep.</summary>
        WaitNextStep,
        /// <summary>Sends Message to the scene object named Target (e.g. a door's Unlock).</summary>
        SendMessage = 3,
        /// <summary>Points the objective marker at the scene object named Target.</summary>
        Objective,
        /// <summary>Starts the respawner's spawning.</summary>
        StartSpawn
    }

    /// <summary>
    /// One step of a level script. Scene objects are named, not referenced, so the script can be
    /// stored apart from the scene.
    /// </summary>
    [Serializable]
    public class Script
    {
        public StepType Type;
        public string Target = "";
        public string Message = "";
        public float Value;
        public int Dialogue;
        public int DialogueCount = 1;
    }

    [Serializable]
    public class DialogueEntry
    {
        public Dialogue.Actors Actor;
        public string Text = "";
    }

    public TextAsset BinaryGameDatAsset;
    public BinaryGameScript GameScript;

    public int CurrentStep = -1;
    public int CurrentDialogue;
    public bool isComplete;

    private float ShakeAmplitude = 0.5f;
    private Coroutine Shaking;

    /// <summary>
    /// The script starts when gameplay loading is done, so the player, the HUD and the level data
    /// are in place.
    /// </summary>
    private IEnumerator Start()
    {
        while (!LoadGameplayComponent.GetInstance().isLoaded)
        {
            yield return null;
        }

        if (GameScript == null)
            GameScript = BinarySerializer.DeserializeAsset(BinaryGameDatAsset) as BinaryGameScript;

        if (GameScript == null)
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog("ScriptEditor ", "no level script");
            yield break;
        }

        RunStep(0);
    }

    /// <summary>
    /// Moves the script on: to the next dialogue entry while a dialogue step has entries left,
    /// otherwise to the next step.
    /// </summary>
    public void NextStep()
    {
        if (GameScript == null || isComplete || CurrentStep < 0)
            return;

        Script step = GameScript.Script[CurrentStep];
        if (step.Type == StepType.Dialogue && CurrentDialogue < step.Dialogue + step.DialogueCount - 1)
        {
            CurrentDialogue++;
            ShowDialogue(step);
            return;
        }

        // The player's action moves the script on (a door called, an object used): his kit is the
        // level's new checkpoint.
        if (step.Type == StepType.WaitNextStep)
            Camera.main.GetComponent<Agent_Human>().RecordCheckpoint();

        RunStep(CurrentStep + 1);
    }

    /// <summary>
    /// Drops the rest of the dialogue being shown and goes on to the next step.
    /// </summary>
    public void SkipDialogue()
    {
        if (GameScript == null || isComplete || CurrentStep < 0)
            return;

        RunStep(CurrentStep + 1);
    }

    public void SetShakeAmplitude(float amplitude)
    {
        ShakeAmplitude = amplitude;
    }

    /// <summary>
    /// Shakes the main camera for the given seconds: a random tilt up to ShakeAmplitude degrees
    /// that fades out, applied on top of whatever turns the camera.
    /// </summary>
    public void Shake(float duration)
    {
        if (Shaking != null)
            StopCoroutine(Shaking);
        if (isActiveAndEnabled)
            Shaking = StartCoroutine(ShakeIE(duration));
    }

    private void RunStep(int index)
    {
        CurrentStep = index;
        if (CurrentStep >= GameScript.Script.Count)
        {
            isComplete = true;
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.G_LevelComplete);
            return;
        }

        Script step = GameScript.Script[CurrentStep];
        switch (step.Type)
        {
            case StepType.Dialogue:
                CurrentDialogue = step.Dialogue;
                ShowDialogue(step);
                break;
            case StepType.WaitNextStep:
                break;
            case StepType.SendMessage:
                GameObject.Find(step.Target).SendMessage(step.Message);
                NextStep();
                break;
            case StepType.Objective:
                ObjectiveManager.Target = GameObject.Find(step.Target).transform;
                NextStep();
                break;
            case StepType.StartSpawn:
                Singleton<Dispather>.GetInstance().Respawner.StartSpawn();
                NextStep();
                break;
        }
    }

    /// <summary>
    /// Next and Skip buttons while more entries follow, OK on the last one.
    /// </summary>
    private void ShowDialogue(Script step)
    {
        DialogueEntry entry = GameScript.Dialogues[CurrentDialogue];
        bool more = CurrentDialogue < step.Dialogue + step.DialogueCount - 1;
        Dialogue.GetInstance().ShowDialogue(entry.Actor, entry.Text, more);
    }

    private IEnumerator ShakeIE(float duration)
    {
        Transform cam = Camera.main.transform;
        Quaternion offset = Quaternion.identity;
        float t = 0;
        while (t < duration)
        {
            float amplitude = ShakeAmplitude * (1 - t / duration);
            cam.localRotation = cam.localRotation * Quaternion.Inverse(offset);
            offset = Quaternion.Euler(Random.Range(-amplitude, amplitude), Random.Range(-amplitude, amplitude), 0);
            cam.localRotation = cam.localRotation * offset;
            t += Time.deltaTime;
            yield return null;
        }
        cam.localRotation = cam.localRotation * Quaternion.Inverse(offset);
        Shaking = null;
    }
}
