/*
 * Hides this object on wake unless Areas_manager reports arena mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaStat : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        if(!Areas_manager.Instance.Arena)
        {
            gameObject.SetActive(false);
        }
	}
}
