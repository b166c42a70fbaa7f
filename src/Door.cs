/*
 * Controls a sliding double door whose opening rule is chosen by DoorOpenType. TryToOpen closes an
 * open door; otherwise it opens according to the type. Self opens at once, ByCleanArea waits until
 * the area has no active ZombieObject children, ByOtherTrigger waits until the trigger is tagged
 * On, ByTimer counts down from the first press, and Closed never opens. Opening slides Left down
 * and Right up until Left's local y is -1.3 or lower, then removes the NavMeshObstacle. Closing
 * restores the obstacle first, then slides the panels back until Left's y reaches 0.1.
 * StopAllCoroutines runs before each new movement so the two slides never overlap.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour {

	public enum DoorOpenType{Self,ByCleanArea,ByTimer,ByOtherTrigger,Closed};
	
	public GameObject Left;
	public GameObject Right;

	[Space(20)]
	public DoorOpenType CurrentType;

	[Space(20)]
	public string _AreaToClean;
	public GameObject  AreaToClean;

	public int Timer;

	public string _OtherTrigger;
	public GameObject OtherTrigger;

	private bool timeractive;

	NavMeshObstacle Obstacle;

	bool Open;

	void Start () {
		
		// The names are resolved once at Start with GameObject.Find, which only finds active
		// objects.
		if (_AreaToClean.Length > 0) {
				
			AreaToClean = GameObject.Find (_AreaToClean);
				
		}

		if (_OtherTrigger.Length > 0) {
			
			OtherTrigger = GameObject.Find (_OtherTrigger);
			
		}

		Obstacle = gameObject.GetComponent<NavMeshObstacle> ();

		if (CurrentType == DoorOpenType.Closed) {
			// A permanently closed door keeps its obstacle, and its button is never made
			// pressable.
			Obstacle.enabled = true;		
		}
	
	}
	

	public void TryToOpen()
	{
		SoundManager.PlayCappedSFX (SoundManager.LoadFromGroup ("Inteface"), transform.position);
		// The Open flag is set when opening begins, so a press during the opening slide reverses
		// it.
		if (Open) {	
			StopAllCoroutines();
			StartCoroutine(CloseDoor());		
			return;		
			}

		switch (CurrentType)
				{
				case DoorOpenType.Closed:
			return;
				case DoorOpenType.Self:		
						StopAllCoroutines();
						StartCoroutine(OpenDoor());
			return;
				case DoorOpenType.ByCleanArea:
			if(CheckArea(AreaToClean))
			{
				StopAllCoroutines();
				StartCoroutine(OpenDoor());
			}
			return;
				case DoorOpenType.ByOtherTrigger:
			if(CheckOtherTrigger(OtherTrigger))
			{
				StopAllCoroutines();
				StartCoroutine(OpenDoor());
			}
			return;
				case DoorOpenType.ByTimer:

			// The first press starts the countdown, and further presses do nothing while Timer is
			// still above zero. Timer is not restored, so after a close the door reopens at once.
			if(timeractive == false)
			{
				StopAllCoroutines();
				StartCoroutine(TimerCoroutine());
				timeractive = true;
			}
			else if(Timer <= 0)
			{
				StopAllCoroutines();
				StartCoroutine(OpenDoor());			
			}		
			
			
			return;
				default:
			return;
				}
	}

	IEnumerator TimerCoroutine()
	{
		SoundManager.PlayCappedSFX ("ElevatorStart", transform.position);
		SoundManager.PlaySFX (gameObject, "ElevatorLoop", true, 0f, SoundManager.GetVolumeSFX (), SoundManager.Instance.pitchSFX, null, SoundDuckingSetting.DoNotDuck, 0.0f);
		// With Timer = 10, the door starts opening about 10 seconds after the first press.
		while (Timer > 0) {
			yield return new WaitForSeconds(1);
			Timer--;			
			}

		SoundManager.PlayCappedSFX ("ElevatorStop", transform.position);
		SoundManager.StopSFXObject (gameObject);
		StartCoroutine(OpenDoor());		
		}

	IEnumerator OpenDoor()
	{
		SoundManager.PlayCappedSFX (SoundManager.LoadFromGroup ("Door"), transform.position);
		Open = true;
		while (Left.transform.localPosition.y >  -1.3f) {

						Left.transform.Translate(0,-1 * Time.deltaTime,0);
						Right.transform.Translate(0,1 * Time.deltaTime,0);

						yield return new WaitForEndOfFrame();
				}

		// Agents stay blocked until the panels have fully parted.
		Obstacle.enabled = false;

		yield return new WaitForEndOfFrame();	
		}

	IEnumerator CloseDoor()
	{
		SoundManager.PlayCappedSFX (SoundManager.LoadFromGroup ("Door"), transform.position);
		Open = false;

		// The obstacle is restored before the panels move, so agents are blocked as soon as
		// closing begins.
		Obstacle.enabled = true;

		while (Left.transform.localPosition.y < 0.1f) {
			
			Left.transform.Translate(0,1 * Time.deltaTime,0);
			Right.transform.Translate(0,-1 * Time.deltaTime,0);
			
			yield return new WaitForEndOfFrame();
		}	

	}

	bool CheckArea(GameObject Area)
	{
		bool Containing = true;

		// Only direct children of the area are checked; one active ZombieObject is enough to keep
		// the door shut.
		foreach (Transform t  in Area.transform) {

			if(t.gameObject.tag == "ZombieObject" && t.gameObject.activeSelf == true)
			{
				Containing = false;				
			}				
			}

		return Containing;
	}


	bool CheckOtherTrigger(GameObject Trigger)
	{
		bool Activated = true;

		if (Trigger.tag != "On") {

			Activated = false;		
				}

		return Activated;
	}
	
}
