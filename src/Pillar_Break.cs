/*
 * Break deactivates this GameObject rather than destroying it.
 */
using UnityEngine;

public class Pillar_Break : MonoBehaviour
{
    public void Break()
    {
        base.gameObject.SetActive(false);
    }
}
