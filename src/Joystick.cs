/*
 * Turns pointer presses and drags on a UI image into values written to the static InputAxisWrapper
 * axes and touch flags, and raises start, move and end events. A press records the touch origin,
 * and each drag measures the offset from it. A Movement stick clamps that offset to radius and
 * reports it scaled to at most unit length, while a View stick reports the raw pixel offset.
 * Release zeroes the offset and clears only this stick's touch flag, so one stick of each type can
 * be held at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IEndDragHandler, IPointerUpHandler
{
    /// <summary>
    /// Raised with the stick and its current Coordinates: start fires on a press and movement fires
    /// on each drag, while end carries no coordinates.
    /// </summary>
    public event Action<Joystick, Vector2> OnStartJoystickMovement;
    public event Action<Joystick, Vector2> OnJoystickMovement;
    public event Action<Joystick> OnEndJoystickMovement;
    public enum _ControllerType
    {
        Movement,
        View
    }
    public _ControllerType ControllerType;
    public bool ShowPointer;

    #region Private Variables

    private RectTransform _touchZone;
    /// <summary>
    /// Offset of the touch from where it started, in screen pixels; it is clamped to radius for
    /// Movement sticks.
    /// </summary>
    private Vector2 JoystickLocalPosition = Vector2.zero;
    /// <summary>
    /// Multiplier applied to incoming pointer positions; Init sets it to (1, 1), so positions pass
    /// through unchanged.
    /// </summary>
    private Vector2 _resolutionCorrection;
    private Vector2 Touch_Position;
    #endregion

    #region Public Variables

    public float radius = 40;

    public RectTransform Pointer;
    public RectTransform Joystick_Image;

    #endregion

    #region Useful Properties

    /// <summary>
    /// Movement example with radius 40: an offset of (20, 0) gives (0.5, 0). A clamped offset of
    /// (40, 0) fails the strict less-than test and is normalized to (1, 0).
    /// </summary>
    public Vector2 Coordinates
    {
        get
        {
            if (ControllerType == _ControllerType.Movement)
            {
                if (JoystickLocalPosition.sqrMagnitude < radius * radius)
                    return JoystickLocalPosition / radius;
                return JoystickLocalPosition.normalized;
            }
            else if (ControllerType == _ControllerType.View)
            {
                return JoystickLocalPosition;
            }
            return Vector2.zero;
        }
    }

    #endregion

    #region Start Methods

    void Start()
    {
        Init();
    }

    void Init()
    {
        _touchZone = GetComponent<RectTransform>();
        _touchZone.pivot = Vector2.one * 0.5f;
        _resolutionCorrection = Vector2.one;
    }

    #endregion

    #region Event Handlers

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        OnPointerDown(eventData);
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        OnEndDrag();
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        OnPointerUp();
    }

    private void OnPointerDown(PointerEventData eventData)
    {
        if (!InputAxisWrapper.DisableKeyboardInput && ControllerType == _ControllerType.Movement)
        {
            return; // Dont read Joystick if its Virtual
        }

        // OR-ing keeps a flag already set by the other stick instead of overwriting it.
        InputAxisWrapper.LeftTouch = InputAxisWrapper.LeftTouch || (ControllerType == _ControllerType.Movement);
        InputAxisWrapper.RightTouch = InputAxisWrapper.RightTouch || (ControllerType == _ControllerType.View);
        Touch_Position = new Vector2(eventData.position.x, eventData.position.y);
        if (ShowPointer)
        {
            // With ShowPointer on, the joystick image jumps to the press point so the stick
            // appears under the finger.
            Joystick_Image.position = Touch_Position;
        }
        // Touch_Position was just set to this same event position, so the first offset is zero.
        JoystickLocalPosition = GetJoystickOffset(eventData);
        if (OnStartJoystickMovement != null)
        {
            OnStartJoystickMovement(this, Coordinates);
        }
        UpdateAxis();

        UpdatePointer();
    }

    private void OnDrag(PointerEventData eventData)
    {
        if (!InputAxisWrapper.DisableKeyboardInput && ControllerType == _ControllerType.Movement)
        {
            return; // Dont read Joystick if its Virtual
        }
        JoystickLocalPosition = GetJoystickOffset(eventData);
        if (OnJoystickMovement != null)
        {
            OnJoystickMovement(this, Coordinates);
        }
        UpdateAxis();
        UpdatePointer();
    }

    private void OnEndDrag()
    {
        if (!InputAxisWrapper.DisableKeyboardInput && ControllerType == _ControllerType.Movement)
        {
            return; // Dont read Joystick if its Virtual
        }
        if (OnEndJoystickMovement != null)
        {
            OnEndJoystickMovement(this);
        }
        // Ending a drag leaves the last offset in place; the values reset only in OnPointerUp.
        UpdateAxis();
        UpdatePointer();
    }

    public void OnPointerUp()
    {
        if (!InputAxisWrapper.DisableKeyboardInput && ControllerType == _ControllerType.Movement)
        {
            return; // Dont read Joystick if its Virtual
        }

        // AND with the negated type clears only this stick's flag, mirroring the OR on press.
        InputAxisWrapper.LeftTouch = InputAxisWrapper.LeftTouch && !(ControllerType == _ControllerType.Movement);
        InputAxisWrapper.RightTouch = InputAxisWrapper.RightTouch && !(ControllerType == _ControllerType.View);

        JoystickLocalPosition = Vector2.zero;
        UpdateAxis();
        UpdatePointer();
    }

    /// <summary>
    /// Reads Coordinates, so the Movement axes stay within -1..1 per component while the View axes
    /// carry pixel offsets.
    /// </summary>
    private void UpdateAxis()
    {
        if (ControllerType == _ControllerType.Movement)
        {
            InputAxisWrapper.Horizontal = Coordinates.x;
            InputAxisWrapper.Vertical = Coordinates.y;
        }
        if (ControllerType == _ControllerType.View)
        {
            InputAxisWrapper.MouseX = Coordinates.x;
            InputAxisWrapper.MouseY = Coordinates.y;
        }
    }

    private void UpdatePointer()
    {
        if (ControllerType == _ControllerType.Movement)
        {
            // Only Movement sticks draw a pointer. Both images hide once the offset is zero and
            // LeftTouch is false, and that shared flag may be held by another Movement stick.
            if (JoystickLocalPosition == Vector2.zero && !InputAxisWrapper.LeftTouch)
            {
                Pointer.gameObject.SetActive(false);
                Joystick_Image.gameObject.SetActive(false);
            }
            else
            {
                if (!Joystick_Image.gameObject.activeSelf)
                    Joystick_Image.gameObject.SetActive(true);

                if (!Pointer.gameObject.activeSelf)
                    Pointer.gameObject.SetActive(true);

                // Coordinates of length at most 1 map onto half the image height: (1, 0) with a
                // 100-pixel-high image puts the pointer 50 pixels right of centre.
                Pointer.anchoredPosition = Coordinates * Joystick_Image.rect.height / 2;
            }
        }
    }

    private Vector2 GetJoystickOffset(PointerEventData eventData)
    {
        Vector2 Touch_Position_Delta, JoystickLocalPosition;
        // The current position after resolution correction, minus the stored touch origin.
        Touch_Position_Delta = new Vector2(eventData.position.x * _resolutionCorrection.x, eventData.position.y * _resolutionCorrection.y);
        Touch_Position_Delta -= Touch_Position;

        JoystickLocalPosition = new Vector2(Touch_Position_Delta.x, Touch_Position_Delta.y);
        // Besides returning the offset, this method writes the field and pushes the axes, so
        // callers that assign the result store the same value again.
        if (JoystickLocalPosition.sqrMagnitude > radius * radius && ControllerType == _ControllerType.Movement)
        {
            JoystickLocalPosition = JoystickLocalPosition.normalized * radius;
        }
        this.JoystickLocalPosition = JoystickLocalPosition;
        UpdateAxis();
        return JoystickLocalPosition;
    }

    #endregion
}
