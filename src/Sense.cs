/*
 * Change gives both joysticks the same radius: a tenth of the longer screen side, times dpi/72 (at
 * least 1), times the scrollbar value. At 1920 by 1080, 144 dpi and a bar of 0.5, that is 192 × 2
 * × 0.5 = 192.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sense : MonoBehaviour {

    public Scrollbar bar;
    public Text text;
    public Joystick left;
    public Joystick right;

    void Change()
    {
        left.radius = (Mathf.Max(Screen.height, Screen.width) / 10f) * Mathf.Max(Screen.dpi / 72, 1) * bar.value;
        right.radius = (Mathf.Max(Screen.height, Screen.width) / 10f) * Mathf.Max(Screen.dpi / 72, 1) * bar.value;
        text.text = bar.value.ToString();
    }
}
