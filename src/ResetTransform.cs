/*
 * On each enable, resets the chosen local position, rotation and scale to zero, identity and one,
 * relative to the parent.
 */
using UnityEngine;

public class ResetTransform : MonoBehaviour
{
    public bool ResetPosition;
    public bool ResetRotation;
    public bool ResetScale;

    void OnEnable()
    {
        if (ResetPosition) transform.localPosition = Vector3.zero;
        if (ResetRotation) transform.localRotation = Quaternion.Euler(Vector3.zero);
        if (ResetScale) transform.localScale = Vector3.one;
    }
}
