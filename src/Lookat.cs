/*
 * Turns the object once, at start, to face the object tagged MainCamera; it doesn't follow the
 * camera afterwards.
 */
using UnityEngine;

public class Lookat : MonoBehaviour {

    GameObject Player;
	// Use this for initialization
	void Start () {
        Player = GameObject.FindGameObjectWithTag("MainCamera");
        transform.LookAt(Player.transform);
	}
}
