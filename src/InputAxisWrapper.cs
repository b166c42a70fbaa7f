/*
 * Replaces Input.GetAxis with a lookup by axis name that returns 0 while the game is paused or
 * input is switched off. DisableKeyboardInput decides whether horizontal and vertical come from
 * static fields written by other code or from Unity's keyboard axes. The mouse axes come from the
 * static fields in every case. Each read also records in TouchInput which source it used.
 */
using UnityEngine;
using System.Collections.Generic;

public static class InputAxisWrapper
{

    public static bool TouchInput;
    public static bool EnableInput = true;
    public static bool DisableKeyboardInput = true;
    public static float Horizontal;
    public static float Vertical;
    public static bool RightTouch;
    public static float MouseX;
    public static float MouseY;
    public static bool LeftTouch;

    public static float GetAxis(string AxisName)
    {
        // A time scale at or near zero (paused) gives 0 for every axis, and any name other than
        // the four listed also gives 0.
        if (Time.timeScale > Mathf.Epsilon)
        {
            if (AxisName == "Horizontal")
                return GetHorizontal();

            if (AxisName == "Vertical")
                return GetVertical();

            if (AxisName == "Mouse X")
                return GetMouseX();

            if (AxisName == "Mouse Y")
                return GetMouseY();
        }

        return 0;
    }

    static float GetHorizontal()
    {
        if (!EnableInput) return 0;

        if (DisableKeyboardInput)
        {
            TouchInput = true;
            return Horizontal;
        }
        else
        {
            TouchInput = false;
            return Input.GetAxis("Horizontal");
        }
    }

    static float GetVertical()
    {
        if (!EnableInput) return 0;

        if (DisableKeyboardInput)
        {
            TouchInput = true;
            return Vertical;
        }
        else
        {
            TouchInput = false;
            return Input.GetAxis("Vertical");
        }
    }

    static float GetMouseX()
    {
        if (!EnableInput) return 0;

        TouchInput = true;
        return MouseX;
    }

    static float GetMouseY()
    {

        if (!EnableInput) return 0;

        TouchInput = true;
        return MouseY;
    }

    static Dictionary<string, int> ati;

}
