/*
 * Chooses the shown child on each enable. With the Haloween setting on, child 0 is activated and
 * the other children keep their state. Otherwise a random child from index 1 up is shown, child 0
 * is never chosen, and a lone child is hidden.
 */
using UnityEngine;

// Only for children of transform under transform!!
public class RandomHairs : MonoBehaviour
{
    void OnEnable()
    {
        if (transform.childCount == 0) return;

        if (PlayerBinaryDataManager.SettingsData.Haloween) transform.GetChild(0).gameObject.SetActive(true);
        else
        {
            if (transform.childCount == 1)
            {
                transform.GetChild(0).gameObject.SetActive(false);
                return;
            }

            var rnd = Utils.RandomRange(1, transform.childCount - 1);

            for (int j = 0; j < transform.childCount; j++)
            {
                transform.GetChild(j).gameObject.SetActive(j == rnd);
            }

        }
    }
}
