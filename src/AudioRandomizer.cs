/*
 * Randomizes the sibling AudioSource once at Awake: volume within 20% either way (0.5 gives 0.4 to
 * 0.6), pitch 0.8 to 1.2, and start time.
 */
using UnityEngine;

public class AudioRandomizer : MonoBehaviour {

    void Awake()
    {
        var source = gameObject.GetComponent<AudioSource>();
        source.volume = Random.Range(source.volume - source.volume / 5, source.volume + source.volume / 5);
        source.pitch = Random.Range(0.8f, 1.2f);
        source.time = Random.Range(0, source.clip.length);
    }
}
