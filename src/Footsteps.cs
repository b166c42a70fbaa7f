/*
 * Plays randomly chosen footstep clips through a small pool of AudioSources that Awake adds, using
 * them in turn so a new step can start while the previous one still sounds. Awake must run before
 * PlayFootStep, because it creates the sources, routes them to the mixer group named MixerLayer
 * and shuffles Clips.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Footsteps : MonoBehaviour
{
    public enum AudioSpread
    {
        _2D,
        _3D
    }

    /// <summary>
    /// Number of AudioSources created in Awake; with 2, steps alternate between source 0 and source
    /// 1.
    /// </summary>
    private const int Layers = 2;
    public string MixerLayer = "ZombieSound";
    public AudioSpread Spread = AudioSpread._3D;
    private List<AudioSource> Sources = new List<AudioSource>();
    public List<AudioClip> Clips;
    private int currentplay;
    private AudioSource CurrentSource;
    private AudioClip CurrentClip;

    void Awake()
    {
        List<UnityEngine.Audio.AudioMixerGroup> mixerGroup = new List<UnityEngine.Audio.AudioMixerGroup>();
        mixerGroup.AddRange(Resources.FindObjectsOfTypeAll<UnityEngine.Audio.AudioMixerGroup>());
        for (int i = 0; i < Layers; i++)
        {
            var Source = gameObject.AddComponent<AudioSource>();
            Source.volume = 0.3f;
            if (Spread == AudioSpread._2D)
            {
                Source.spatialBlend = 0;
            }
            if (Spread == AudioSpread._3D)
            {
                Source.spatialBlend = 1;
            }
            // The group is matched by name among all loaded mixer groups; with no match, Find
            // returns null and the source has no mixer group.
            Source.outputAudioMixerGroup = mixerGroup.Find(query => query.name == MixerLayer);
            Source.playOnAwake = false;
            Source.loop = false;
            Sources.Add(Source);
        }
        Utils.Shuffle(ref Clips);
    }

    public void PlayFootStep()
    {
        CurrentClip = Clips[Utils.RandomRange(0, Clips.Count - 1)];
        PlayCurrentClip();
    }

    void PlayCurrentClip()
    {
        if (Sources.Count <= 0)
        {
            return;
        }

        if (CurrentClip == null)
        {
            return;
        }
        // Wraps the rotation: after sources 0 and 1 have played, currentplay is 2 and resets to 0.
        if (currentplay >= Sources.Count)
        {
            currentplay = 0;
        }

        CurrentSource = Sources[currentplay];
        CurrentSource.clip = CurrentClip;
        // A disabled source does not play, but the index below still advances past it.
        if (CurrentSource.isActiveAndEnabled)
        {
            CurrentSource.Play();
        }
        currentplay++;
    }


}
