/*
 * On each enable, activates one child picked by Utils.RandomRange and deactivates the rest. A
 * transform with no children is left alone.
 */
using UnityEngine;

// Only for children of transform under transform!!
public class RandomChildren : MonoBehaviour
{
    void OnEnable()
    {
        if (transform.childCount == 0) return;
        var rnd = Utils.RandomRange(0, transform.childCount - 1);
        var j = 0;

        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(j == rnd);
            j++;
        }
    }
}
