using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 Rotate;

    public Rigidbody rb;

    void Update()
    {
        // With a rigidbody Rotate is a torque, scaled by the frame's share of a physics step so
        // each step gets the same at any frame rate; otherwise Rotate is degrees per second.
        if (rb != null)
            rb.AddTorque(Rotate * (Time.deltaTime / Time.fixedDeltaTime));
        else
            transform.Rotate(Rotate * Time.deltaTime, Space.Self);
    }
}
