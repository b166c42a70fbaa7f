/*
 * A medkit pickup button that hangs on the same Canvas3D and camera-facing fade as the door
 * button. Pressing it adds one kit to the Medkits bar, up to a cap of 5. The new count is stored
 * in ProgressManager, and both the pickup and this button are hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CollectCanvas_Medkit : MonoBehaviour {

	GameObject Player;
	GameObject parent;
	Button button;
	Image sprite;
	
	Bars MedKits;
	
	void Awake(){
		
		
		// The pickup object is captured before this button is moved under the canvas, so it can
		// still be hidden when collected.
		parent = transform.parent.gameObject;
		MedKits = GameObject.FindGameObjectWithTag ("Medkits").GetComponent<Bars> ();
		GameObject Canvas = GameObject.FindGameObjectWithTag ("Canvas3D");
		this.gameObject.transform.SetParent (Canvas.transform);
		Player = GameObject.FindGameObjectWithTag ("MainCamera");
		sprite = this.GetComponent<Image> ();
		
		button = this.GetComponent<Button> ();
		
	}

	IEnumerator Start () {
		while (true) {			
			yield return new WaitForEndOfFrame();		

			transform.LookAt (Player.transform);

			transform.localRotation =  Quaternion.Euler (0, transform.localRotation.eulerAngles.y, 0);

			sprite.color = new Color(1,1,1,Mathf.Clamp(3- Vector3.Distance(transform.position,Player.transform.position), 0,1));
			
			if(sprite.color.a == 0 && button.enabled == true)
			{
				button.enabled = false;
			}
			if(sprite.color.a > 0 && button.enabled == false)
			{
				button.enabled = true;				
			}
			
			button.interactable = true;			
		}
	}
	
	public void CollectMedkit()
	{
		// At 5 kits the press does nothing, and the pickup and button stay in the world.
		if(MedKits.Number < 5)
		{
			MedKits.Number++;
			ProgressManager.Instance.Medkits = MedKits.Number;
			parent.SetActive(false);
			this.gameObject.SetActive(false);
		}
		
		
	}

}
