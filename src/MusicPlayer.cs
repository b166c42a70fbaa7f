/*
 * Builds a looping music playlist from the Roll entries and plays it without gaps by alternating
 * two AudioSources, each scheduled on the DSP clock to start as the other ends. Start applies the
 * saved sound and music levels to the Master mixer, creates Layers sources routed to groups named
 * Layer1, Layer2 and so on, then starts SequencePlayer. Past the last clip, playback wraps to
 * IntroLenth when hasIntro is set, so an intro section plays only once. Update pauses playback
 * when time scale drops below 0.1 and resumes it when time scale rises again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class MusicPlayer : MonoBehaviour
{
    [Serializable]
    public struct Sequencer
    {
        public AudioClip Sample;
        public int RepeatCount;
    }

    private void Start()
    {
        Resources.LoadAll("Audio");
        List<UnityEngine.Audio.AudioMixerGroup> List = new List<AudioMixerGroup>();
        // Loading the Audio folder first puts its mixer groups in memory so FindObjectsOfTypeAll
        // can return them.
        List.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());
        AudioMixer Mixer = List.Find(delegate (AudioMixerGroup query)
        {
            return query.name.Equals("Master");
        }).audioMixer;
        Mixer.SetFloat("Sounds", PlayerBinaryDataManager.SettingsData.SoundLevel);
        Mixer.SetFloat("Music", PlayerBinaryDataManager.SettingsData.MusicLevel);
        for (int i = 0; i < Layers; i++)
        {
            AudioSource Source = this.gameObject.AddComponent<AudioSource>();
            Source.spatialBlend = 0;
            // Source i goes to the group named Layer(i+1). If no group has that name, Find returns
            // null and the source gets no mixer group.
            Source.outputAudioMixerGroup = List.Find(delegate (AudioMixerGroup query)
            {
                return query.name.Equals("Layer" + (i + 1));
            });
            Source.playOnAwake = false;
            Source.loop = false;
            Sources.Add(Source);
        }
        // Only the first two sources are used for playback, so Layers must be at least 2.
        Audio1 = Sources[0];
        Audio2 = Sources[1];
        Playlist.Clear();
        for ( int j = 0; j < Roll.Length; j++)
        {
            // Each sample appears RepeatCount times in a row, and a count of 0 or less leaves it
            // out.
            for (int i = 0; i < Roll[j].RepeatCount; i++)
                Playlist.Add(Roll[j].Sample);
        }
            if (this.isActiveAndEnabled)
            StartCoroutine(this.SequencePlayer());
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private IEnumerator SequencePlayer()
    {
        yield return new WaitForSeconds(0.5f);
        int index = 0;
        Audio1.clip = Playlist[index];
        if (index == 0 && firsttime)
        {
            Audio1.Play();
            firsttime = false;
        }
        for (; ; )
        {
            Audio2.clip = Playlist[GetIndex(index + 1)];
            // The start time is now plus what remains of the current clip. For example, a 10 s
            // clip that is 3 s in makes the next clip start 7 s from now.
            Audio2.PlayScheduled((AudioSettings.dspTime + Audio1.clip.length) - Audio1.time);
            yield return new WaitForSeconds(Audio1.clip.length);
            // The source just scheduled becomes Audio1, and the other one receives the following
            // clip on the next pass.
            Audio1 = (Audio1 == Sources[0]) ? Sources[1] : Sources[0];
            Audio2 = (Audio1 == Sources[0]) ? Sources[1] : Sources[0];
            index = GetIndex(index + 1);
        }
    }

    private int GetIndex(int index)
    {
        // For example, with 5 clips and IntroLenth 2, index 5 returns 2, so clips 0 and 1 play
        // only at the start.
        if ( index > Playlist.Count-1)
        {
            if (hasIntro)
                return IntroLenth;
            else
                return 0;
        }
        return index;
    }


    private void Update()
    {
        if (!paused && Time.timeScale < 0.1f && Audio1 != null && Audio2 != null)
        {
            Audio1.Pause();
            // The scheduled next clip is stopped rather than paused, and it is rescheduled from
            // the resumed clip's remaining time below.
            Audio2.Stop();
            paused = true;
        }
        if (paused && Time.timeScale > 0.1f && Audio1 != null && Audio2 != null)
        {
            if (Audio1.clip != null)
            {
                Audio1.UnPause();
                Audio2.PlayScheduled((AudioSettings.dspTime + Audio1.clip.length) - Audio1.time);
                paused = false;
            }
        }
    }

    private AudioSource Audio1;

    private AudioSource Audio2;

    public int Layers = 2;

    [HideInInspector]
    public List<AudioClip> Playlist = new List<AudioClip>();

    public bool hasIntro;

    public int IntroLenth;

    public Sequencer[] Roll;

    private List<AudioSource> Sources = new List<AudioSource>();

    private bool firsttime = true;

    private bool paused;
}
