using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 Rotate;

    public Rigidbody rb;

    void Update()
    {
        // With a rigidbody the torque is applied every frame, so spin keeps building; otherwise
        // Rotate is degrees per second.
        if (rb != null)
            rb.AddTorque(Rotate);
        else
            transform.Rotate(Rotate * Time.deltaTime, Space.Self);
    }
}
