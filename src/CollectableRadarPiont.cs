/*
 * Moves a radar dot onto the canvas named CanvasName and, every frame, copies the world position
 * of its original parent while that parent is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectableRadarPiont : MonoBehaviour {

	public string CanvasName;

	GameObject parent;
	Image point;
	
	void Start () {
		parent = transform.parent.gameObject;
		point = this.GetComponent<Image>();
		this.transform.SetParent(GameObject.Find(CanvasName).transform);
	}


	void Update () {
		if (parent.activeSelf) {
		
			if(point.enabled == false){
				point.enabled = true;			}

		
		
			transform.position = parent.transform.position;
		} else {
			// Hides the dot while the tracked object is inactive, for example after a medkit is
			// collected.
			point.enabled = false;
		}
	}
}
