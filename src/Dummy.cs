/*
 * Detaches from its parent and, once its renderer becomes visible, activates Zombie and hides
 * itself.
 */
using UnityEngine;

public class Dummy : MonoBehaviour {

	public GameObject Zombie;

	void Start () {

		this.gameObject.transform.SetParent(null);
	
	}
	
	void OnBecameVisible()
	{
		if (this.gameObject.GetComponent<Renderer>().isVisible) {
						Zombie.SetActive(true);
						this.gameObject.SetActive(false);						
				}		
	}
		
}
