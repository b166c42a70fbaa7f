using UnityEngine;

public class Exit : MonoBehaviour
{
   public void ApplicationExit()
   {
        #if UNITY_EDITOR
        #else
        #if UNITY_ANDROID
        Application.Quit();
        #endif
        #endif
   }
}
