/*
 * A pickup that adds one to the Number of the Bars component on the object tagged Medkits and then
 * disables itself. When that count is already 5 or more, the pickup stays.
 */
using UnityEngine;

public class Medkit : MonoBehaviour {

    Bars MedKits;

    void Awake()
    {
        MedKits = GameObject.FindGameObjectWithTag("Medkits").GetComponent<Bars>();
    }

    public void CollectMedkit()
    {
        if (MedKits.Number < 5)
        {
            MedKits.Number += 1;

            gameObject.SetActive(false);
        }
    }
}
