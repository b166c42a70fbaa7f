/*
 * After a random wait of zero to two seconds, starts the sound effect named by the name field
 * looping on this object, at the current SFX volume and pitch.
 */
using UnityEngine;
using System.Collections;

public class LoopSound : MonoBehaviour {

    public string name;

	// Use this for initialization
	IEnumerator Start () {
        yield return new WaitForSeconds(Random.Range(0f, 2f));
        SoundManager.PlaySFX(gameObject, name, true, 0f, SoundManager.GetVolumeSFX(), SoundManager.Instance.pitchSFX, null, SoundDuckingSetting.DoNotDuck);
	}
}
