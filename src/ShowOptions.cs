/*
 * Show swaps two objects, activating one and deactivating the other.
 */
using UnityEngine;

public class ShowOptions : MonoBehaviour {

    public GameObject Toshow;
    public GameObject Tohide;

    public void Show(){
        Toshow.SetActive(true);
        Tohide.SetActive(false);
    }
}
