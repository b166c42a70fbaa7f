using UnityEngine;
using UnityEngine.Audio;


public class TimeController : Singleton<TimeController>
{
    public AudioMixer Master;

    /// <summary>
    /// Устанавливает скорость времени в игре изменяя питч, но можно отключить установку питча
    /// </summary>
    /// <param name="scale"></param>
    /// <param name="setpitch"></param>
	public void SetTimeScale(float scale, bool setpitch = true)
	{
		// Pitch follows the time scale, so 0.5 plays audio at half pitch; pass setpitch false to
		// keep audio at normal pitch, for example while paused.
		Time.timeScale = scale;
		if (setpitch)
		{
			Master.SetFloat("Pitch", scale);
		}
	}
}
