/*
 * Start and Update are both empty, so adding this component has no effect.
 */
using UnityEngine;

public class Skynet : MonoBehaviour {

    void Start()
    {
    }

    void Update () {
	
	}
}
