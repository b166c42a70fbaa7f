using UnityEngine;

//used to send trigger info from the top parent of a ragdoll zombie
public class SenderUp : MonoBehaviour {

    public Damager damager;

    void Hit()
    {
        damager.Hit(gameObject);
    }

    /// <summary>
    /// Walks upward, starting with this object itself, until an object with a Damager is found.
    /// </summary>
    public void GetDamager()
    {
        GameObject go = gameObject;

        do
        {
            damager = go.GetComponent<Damager>();
            go = go.transform.parent != null ? go.transform.parent.gameObject : null;
        } while (damager == null && go != null);
    }
}
