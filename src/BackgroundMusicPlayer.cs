/*
 * Plays one music clip in a loop from an AudioSource that it adds to its own GameObject at
 * startup. The source goes to the loaded mixer group named "Music", can start at a random point in
 * the clip, and can fade in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class BackgroundMusicPlayer : MonoBehaviour
{
    public AudioClip Music;
    public bool RandomStart;
    public bool FadeIn;

    private IEnumerator Start()
    {
        List<AudioMixerGroup> Mixer = new List<AudioMixerGroup>();
        Mixer.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());

        AudioSource Source = gameObject.AddComponent<AudioSource>();
        // If no group named "Music" is loaded, Find returns null and the source has no mixer
        // group.
        Source.outputAudioMixerGroup = Mixer.Find(query => query.name == "Music");
        Source.clip = Music;
        Source.spatialBlend = 0;
        Source.bypassEffects = true;
        Source.bypassListenerEffects = true;
        Source.bypassReverbZones = true;
        if (RandomStart)
            Source.time = UnityEngine.Random.Range(0, Source.clip.length);
        Source.loop = true;
        Source.volume = FadeIn ? 0 : 1;
        Source.Play();

        yield return new WaitForSeconds(0.5f);
        if (FadeIn)
            while (Source.volume < 1)
            {
                // Adds a third of the frame time each frame, so the volume climbs from 0 to 1 in
                // about three seconds after the half-second wait.
                Source.volume += Time.deltaTime / 3;
                yield return null;
            }
    }
}
