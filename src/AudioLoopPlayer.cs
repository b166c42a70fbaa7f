/*
 * Plays an intro, a loop and an outtro through two AudioSources added at Awake and used in turn.
 * Play starts the intro on one source and schedules the loop on the other at the DSP clock plus
 * the intro's length, so the loop begins as the intro ends; without an intro the loop starts at
 * once. Enabling plays when PlayAtStart is set; disabling stops both sources and may start the
 * outtro.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

public class AudioLoopPlayer : MonoBehaviour
{

    public enum AudioSpread { _2D, _3D }

    private const int Layers = 2;

	public AudioClip Intro;
    public AudioClip Loop;
	public AudioClip Outtro;
    public bool      PlayIntro = true;
    public float     Raduis = 1;
    public bool      PlayAtStart = false;
	public bool      PlayOuttro = false;
    public bool      LoopForewer = false;
    public int       RepeatCount = 0;

    private int      currentplay = 0;

	private AudioSource         CurrentSource;
	private AudioClip           CurrentClip;
    public  AudioSpread         Spread = AudioSpread._3D;
    public  AudioMixerGroup     MixerLayer;
    private List<AudioSource>   Sources = new List<AudioSource>();

    void Awake()
    {
        Init();
    }


    void OnEnable()
    {
        if (PlayAtStart)
            Play();
    }

    void OnDisable()
    {
        Stop();
    }

    /// <summary>
    /// Spread, MixerLayer and Raduis are read only here, so changing them after Awake does not
    /// reach the sources.
    /// </summary>
    void Init()
    {
        for (int i = 0; i < Layers; i++)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            if (Spread == AudioSpread._2D)
            {
                source.spatialBlend = 0;
            }
            if (Spread == AudioSpread._3D)
            {
                source.spatialBlend = 1;
            }
            source.outputAudioMixerGroup = MixerLayer;
            source.playOnAwake = false;
            source.loop = false;
            source.minDistance = Raduis;

            Sources.Add(source);
        }
    }

	private void PlayCurrentClip(bool looped = false)
	{
        if(Sources.Count<=0 )
        {
            return;
        }
        // A missing clip returns before the index moves, so the rotation is unchanged.
        if (CurrentClip ==null)
        {
            return;
        }

        // currentplay cycles 0, 1, 0: after Play with an intro it is 2, so the next clip, such as
        // the outtro, wraps to source 0.
        if(currentplay>=Sources.Count)
        {
            currentplay = 0;
        }


        CurrentSource = Sources[currentplay];
		
		CurrentSource.loop = looped;
		CurrentSource.clip = CurrentClip;
		
		// An inactive source still gets the clip and still advances the rotation, but stays
		// silent.
		if (CurrentSource.isActiveAndEnabled)
        {
			CurrentSource.Play();
        }

        currentplay++;
    }

    private void PlayCurrentClip(float time, bool looped = false)
    {
        if (Sources.Count <= 0)
        {
            return;
        }
        if (CurrentClip == null)
        {
            return;
        }

        if (currentplay >= Sources.Count)
        {
            currentplay = 0;
        }
        

        CurrentSource = Sources[currentplay];

        CurrentSource.loop = looped;
        CurrentSource.clip = CurrentClip;

        if (CurrentSource.isActiveAndEnabled)
        {
            // PlayScheduled runs on the audio DSP clock, so the start does not depend on frame
            // timing.
            CurrentSource.PlayScheduled( AudioSettings.dspTime + time);
            
        }

        currentplay++;
    }


    [ContextMenu("Play")]
	public void Play()
	{
        if (PlayIntro)
        {
            CurrentClip = Intro;
            PlayCurrentClip(false);

            CurrentClip = Loop;
            PlayCurrentClip(Intro.length,LoopForewer);
        }
        else
        {
            CurrentClip = Loop;
            PlayCurrentClip(LoopForewer);
        }

	}

	[ContextMenu("Stop")]
	public void Stop()
	{
		for(int i =0; i < Sources.Count;i++)
        {
            Sources[i].Stop();
        }
		if(PlayOuttro)
		{
            CurrentClip = Outtro;
            PlayCurrentClip(false);
        }
	}

}
