/*
 * Makes the attached camera draw opaque geometry sorted front to back at startup.
 */
using UnityEngine.Rendering;
using UnityEngine;


    public class CameraSettings : MonoBehaviour
    {

        void Start()
        {
            Camera c = GetComponent<Camera>();
            c.opaqueSortMode = OpaqueSortMode.FrontToBack;
        }
    }
