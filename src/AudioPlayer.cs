using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// A zombie's voice: plays a random clip of the asked kind on the zombie's AudioSource, routed to
/// the "ZombiesSound" mixer group.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    public List<AudioClip> Rage = new List<AudioClip>();
    public List<AudioClip> Death = new List<AudioClip>();
    public List<AudioClip> Shot = new List<AudioClip>();
    public List<AudioClip> Idle = new List<AudioClip>();

    private AudioSource Source;

    /// <summary>
    /// Called once by Pools after the zombie is created; adds the AudioSource if the prefab has
    /// none.
    /// </summary>
    public void Init()
    {
        Source = GetComponent<AudioSource>();
        if (Source == null)
            Source = gameObject.AddComponent<AudioSource>();

        List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        groups.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());
        Source.outputAudioMixerGroup = groups.Find(query => query.name == "ZombiesSound");
        Source.spatialBlend = 1f;
    }

    public void PlayRandomRage()
    {
        PlayRandom(Rage);
    }

    public void PlayRandomDeath()
    {
        PlayRandom(Death);
    }

    public void PlayRandomShot()
    {
        PlayRandom(Shot);
    }

    public void PlayRandomIdle()
    {
        PlayRandom(Idle);
    }

    /// <summary>
    /// A new sound cuts the one playing, so a death cry is never drowned by an earlier growl.
    /// </summary>
    private void PlayRandom(List<AudioClip> clips)
    {
        if (Source == null || clips.Count == 0)
            return;

        Source.Stop();
        Source.clip = clips[Random.Range(0, clips.Count)];
        Source.Play();
    }
}
