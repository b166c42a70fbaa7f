/*
 * Forwards TakeDamage and Explosion messages received here to Receiver, and stays silent when
 * Receiver has no matching handler.
 */
using UnityEngine;

public class DamageRedirect : MonoBehaviour
{
    public GameObject Receiver;

    void TakeDamage(int value)
    {
        Receiver.SendMessage("TakeDamage", value, SendMessageOptions.DontRequireReceiver);
    }

    void Explosion(Vector3 traget)
    {
        Receiver.SendMessage("Explosion", traget, SendMessageOptions.DontRequireReceiver);
    }
}
