/*
 * At start, makes the RectTransform a square whose side is the screen width divided by divide. For
 * example, 1080 wide with divide 4 gives 270 by 270.
 */
using UnityEngine;
using UnityEngine.UI;

public class Resizer : MonoBehaviour {

    public float divide;
    RectTransform rt;
	// Use this for initialization
	void Start () {
        rt = GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(Screen.width / divide, Screen.width / divide);
	}
}
