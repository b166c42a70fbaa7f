/*
 * Enables the heal button only while medkits remain. Healing spends one kit and sets health to 5,
 * saving both values to ProgressManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Heal : MonoBehaviour {

	public Bars Health;
	public Bars MedKits;

	Button button;

	void Start () {

		button = gameObject.GetComponent<Button> ();
	
	}

	void Update () {

		if (MedKits.Number > 0) {
			button.interactable = true;		}
		else{
			button.interactable = false;		
		}

	}

	
	public void HealNow()
	{
		SoundManager.PlayCappedSFX ("MenuSelect", transform.position);

		MedKits.Number--;
		ProgressManager.Instance.Medkits = MedKits.Number;	
		// Health is set to 5 rather than raised by a fixed amount.
		Health.Number = 5;
		ProgressManager.Instance.Health = Health.Number;

	}
}
