/*
 * A door's floating button: on Awake it finds the Door two levels up and moves itself under the
 * Canvas3D object. After that, at the end of each frame it turns to face the main camera and fades
 * with distance. It also updates whether the button is enabled and interactable from the door's
 * state. A press forwards to Door.TryToOpen, and for timer doors it holds the pressed tint while
 * the countdown runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CollectCanvas : MonoBehaviour {

	GameObject Player;
	GameObject ParentDoor;
	Door Script;
	Image sprite;
	Button button;

	void Awake(){


		// The door must be read through the original hierarchy before the SetParent below moves
		// this object under the canvas.
		ParentDoor = gameObject.transform.parent.parent.gameObject;

		Script = ParentDoor.GetComponent<Door>();
		
		GameObject Canvas = GameObject.FindGameObjectWithTag ("Canvas3D");
		this.gameObject.transform.SetParent (Canvas.transform);

		Player = GameObject.FindGameObjectWithTag ("MainCamera");
		sprite = this.GetComponent<Image> ();
		
		button = this.GetComponent<Button> ();

		if (Script.CurrentType == Door.DoorOpenType.Closed) {
			button.interactable = false;		
		}

	}

	IEnumerator Start () {

		while (true) {

			yield return new WaitForEndOfFrame();

			transform.LookAt (Player.transform);

			// Keeps only the yaw from LookAt, so the panel turns toward the camera but stays
			// upright.
			transform.localRotation =  Quaternion.Euler (0, transform.localRotation.eulerAngles.y, 0);

					
			// Alpha is clamp(3 - distance, 0, 1): within 2 units it is fully opaque, at 2.5 it is
			// 0.5, and at 3 or more it is invisible.
			sprite.color = new Color(1,1,1,Mathf.Clamp(3- Vector3.Distance(transform.position,Player.transform.position), 0,1));

			if(sprite.color.a == 0 && button.enabled == true)
			{
					button.enabled = false;
			}
			if(sprite.color.a > 0 && button.enabled == false)
			{
					button.enabled = true;
			
			}

			// Reset to pressable every frame, then withdrawn below while a Closed door or an unlit
			// trigger blocks opening.
			button.interactable = true;

			if(Script.CurrentType == Door.DoorOpenType.Closed || (Script.CurrentType == Door.DoorOpenType.ByOtherTrigger && Script.OtherTrigger.tag != "On"))
			{
				button.interactable = false;			
			}
		}
	}

	public void ButtonPress()
	{

		if (Script.CurrentType == Door.DoorOpenType.ByTimer) {

			StartCoroutine(Timer());
		}
		Script.TryToOpen();		
	
	}


	IEnumerator Timer()
	{
		yield return new WaitForEndOfFrame();

		ColorBlock colors = button.colors;

		colors .normalColor = colors.pressedColor;

		button.colors = colors;

		// Door.TimerCoroutine lowers Timer once a second, so this wait uses whatever value is left
		// when the press is handled.
		yield return new WaitForSeconds(Script.Timer);

		colors .normalColor = colors.highlightedColor;
		
		button.colors = colors;

	}

}
