using UnityEngine;

public class MaskMove : MonoBehaviour {

    public GameObject RadarCamera;
    public Vector3 offset;
    // Update is called once per frame
	void Update () {
        gameObject.transform.position = RadarCamera.transform.position + offset;
	}
}
