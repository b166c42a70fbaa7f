/*
 * Loads the scene named by Level in the background behind a progress bar, then waits for a tap
 * before switching to it. ChangeLevel only proceeds once Start has set the bar to exactly 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadLevel : MonoBehaviour {

    public string Level;
    public Slider Progressbar;
    public Text LoadingText;
    private AsyncOperation Progress;
	// Use this for initialization
	IEnumerator Start () {
        Time.timeScale = 1;
        Progressbar.value = 0;
        Progress = Application.LoadLevelAsync(Level);
        Progress.allowSceneActivation = false;

        // With activation held back, load progress stops at 0.9, so this loop waits for loading to
        // finish. The bar shows half the progress, ending near 0.45.
        while (Progress.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
            Progressbar.value = Progress.progress / 2;
        }
        
        // Then the bar is animated by 0.01 per frame up to 0.9, followed by a one-second pause.
        while(Progressbar.value < 0.9f)
        {
            Progressbar.value += 0.01f;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(1f);
        LoadingText.text = "Tap to continue...";
        Progressbar.value = 1;
	}

    public void ChangeLevel(){
        if (Progressbar.value == 1){
            StartCoroutine(_ChangeLevel());
        }
    }
    IEnumerator _ChangeLevel (){
        LoadingText.text = "Starting...";
        yield return new WaitForEndOfFrame();

        Progress.allowSceneActivation = true;
    }

}
