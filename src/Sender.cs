/*
 * Forwards TakeDamage and Hit messages received on this object to Destination with the same value.
 * A missing receiver raises no error.
 */
using UnityEngine;

public class Sender : MonoBehaviour
{
    public GameObject Destination;
    void TakeDamage(int DamageValue)
    {
        Destination.SendMessage("TakeDamage", DamageValue, SendMessageOptions.DontRequireReceiver);
    }

    void Hit(int damage)
    {
        Destination.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
    }
}
