/*
 * Auto-fire shooting: every 0.35 s it casts a ray up to 1000 units from the screen centre. When
 * the ray hits a Zombie-tagged collider and ammo remains, it plays the shot animation, sends Hit
 * to the collider, counts the hit and attaches a blood effect there. Setting Ammo refreshes the
 * "ammo/clipsize" text and starts the reload animation at zero. Reload clears the reloading flag
 * and refills the clip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Fire : MonoBehaviour {


	Vector3 screenCenter;
	
	RaycastHit hit;
	public bool fire;
	bool successcast;
	
	public GameObject NormalBlood;
	
	GameObject clone;
	
	public int clipsize;
	
	public Text AmmoUI;
	public Animator gun;

	void Start () {

		Ammo = clipsize;

		// The centre is computed once, so a later change in screen size is not reflected.
		screenCenter = new Vector3 (Screen.width / 2 ,Screen.height / 2, 0);

		StartCoroutine (CheckFire ());
	}

	int ammo;

	public int Ammo
	{
		get{return ammo;}
		set{ammo = value;
			AmmoUI.text = ammo.ToString () + "/" + clipsize.ToString ();
			if(ammo <= 0)
			{
				StartReload();
			}		
			}
	}

	bool reloading;

	public void StartReload()
	{
		if (!reloading) {
						gun.SetBool ("Reload", true);
						reloading = true;		
				}
	}

	public void Reload()
	{
		reloading = false;
		Ammo = clipsize;
		gun.SetBool ("Reload", false);
	}

	IEnumerator CheckFire()
	{
				while (true) {	
			
						yield return new WaitForSeconds(0.35f);

						// A reload is requested again here in case ammo hit zero while no reload
						// was started.
						if(!reloading && Ammo <= 0)
						{
						StartReload();
						}
				
				    	successcast = Physics.Raycast (Camera.main.ScreenPointToRay (screenCenter), out hit, 1000);

					if (successcast && hit.collider != null && hit.collider.tag == "Zombie" && Ammo > 0) {
						gun.SetTrigger("Shot");
						// DontRequireReceiver keeps colliders without a Hit handler from raising
						// an error.
						hit.collider.SendMessage("Hit",SendMessageOptions.DontRequireReceiver);
						StatisticsManager.Instance.Hits++;
						
						clone = Instantiate(NormalBlood) as GameObject;
						
						clone.transform.position = hit.point;
						
						clone.transform.LookAt(this.gameObject.transform.position,Vector3.up);
						
						// The blood is parented to the struck part so it moves with it.
						clone.transform.SetParent(hit.collider.transform);
						clone.SetActive(true);
						

					}
			}
	 
	}
}
