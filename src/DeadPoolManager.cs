/*
 * Every 2 seconds, deactivates this pool's first child if it is still active.
 */
using UnityEngine;
using System.Collections;

public class DeadPoolManager : MonoBehaviour {

	IEnumerator Start () {	

		while (true) {
						yield return new WaitForSeconds(2);
						if(transform.childCount > 0 && transform.GetChild(0).gameObject.activeSelf == true)
						{
							transform.GetChild(0).gameObject.SetActive(false);
						}
				}
	}
}
