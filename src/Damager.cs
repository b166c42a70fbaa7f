/*
 * Handles zombie health, limb loss, death and reuse. Hit is given the struck body part: legs and
 * arms can be shot off by percentage chance, any head hit kills, and other hits cost 20 health.
 * When health drops to zero or below, the behavior tree's Die flag is set once and a kill is
 * counted. RemoveBody then sinks the corpse and parks it, inactive, under DeadPool. Regenerate
 * later restores shrunk limbs, AI flags, animator state and health, and places the zombie at a
 * random spot in a new area.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using System.Collections;
using System.Collections.Generic;
public class Damager :MonoBehaviour{
	
	public ZDPlayer player;
	public int ArmShootOff ;
	public int LegShootOff;
	public int HeadExplode;

	public GameObject BloodChunk;
	public GameObject BloodSpray;


	public GameObject DeadPool;

	/// <summary>
	/// -99999 marks health as not yet computed, so the first read works out the level-based value.
	/// </summary>
	private int _health = -99999;
	
	private List<GameObject> Collapsed = new List<GameObject> ();
	private Vector3 Eplsilon = new Vector3 (0.001f,0.001f,0.001f);

	public BehaviorTree ZombieAI;
	
	public Animator anim;
	
	GameObject clone;

	public bool headoff;
	
	public int Health
	{
		get{ 
			if(_health == -99999)
			{
				// Level 1 gives 100 health and level 3 gives 100 + 20*2 = 140.
				_health = 100 + 20 * (StatisticsManager.Instance.GetLevelByXP(StatisticsManager.Instance.XP)-1);
			}
			return _health;
		}
		set{
				_health = value;


			if(_health<=0)
			{

				SharedBool Die = (SharedBool)ZombieAI.GetVariable("Die");

				// The Die check stops repeated lethal hits from counting the kill or starting
				// removal more than once.
				if(Die.Value == false)
				{
					StatisticsManager.Instance.Kills++;
					Die.Value = true;
					StartCoroutine(RemoveBody());

				} 			
			}
		}
	}
	
	void Start () {

		anim = GetComponent<Animator>();
		ZombieAI = GetComponent<BehaviorTree>();
		player = GameObject.FindObjectOfType<ZDPlayer>();

		StartCoroutine (Undertaker ());	
	}

	bool remove;

	IEnumerator Undertaker()
	{
		SharedBool Die = (SharedBool)ZombieAI.GetVariable("Die");

		while (true) {
						// This catches Die being set outside the Health setter. Because Die is
						// already true, the setter does nothing, so the kill is counted and
						// removal started here.
						if (!remove && Die.Value == true) {
			
								Health = 0;		
								StatisticsManager.Instance.Kills++;					
								StartCoroutine(RemoveBody());
			
						}
			
			if(transform.parent.gameObject == DeadPool)
			{
				// A body already under DeadPool is deactivated, and the check repeats every second
				// until it is inactive.
				while (this.gameObject.activeSelf) {
						
					this.gameObject.SetActive(false);
					yield return new WaitForSeconds(1);
				}
				
			}
			yield return new WaitForSeconds (2);
		}
	}


	IEnumerator RemoveBody()
	{
		remove = true;
		
		float starty = transform.position.y;

		// The corpse waits 2 seconds, then sinks 3 units at 0.5 units per second, which takes
		// about 6 seconds.
		starty-=3;
		yield return new WaitForSeconds(2);

		while (transform.position.y > starty) {

			transform.Translate(Vector3.down * 0.5f * Time.deltaTime);
			
			yield return new WaitForEndOfFrame();
		}
		
		this.gameObject.transform.SetParent(DeadPool.transform);	
		
		remove = false;	
		
		// Deactivating the object also ends every coroutine running on it.
		this.gameObject.SetActive(false);
	}
	
	public void Falldown()
	{
		anim.SetBool ("Falldown", true);
	}
	
	
	public void DamageNow()
	{
		player.Damage ();
	}
	
	public void Hit(GameObject sender)
	{
		SoundManager.PlayCappedSFX (SoundManager.LoadFromGroup ("ZombieHit"), transform.position);

		// A dead zombie still plays the hit sound but takes no further effect.
		if (Health <= 0)
						return;		

		// A hit alerts zombies in the current area within 50 units and those in this zombie's own
		// parent area within 20.
		StartCoroutine (HiveMind(Areas_manager.Instance.CurrentArea,true,50));

		StartCoroutine (HiveMind(transform.parent.gameObject,true,20));

		SharedBool CrawlMode = (SharedBool)ZombieAI.GetVariable ("CrawlMode");

		// A crawling zombie dies from any hit.
		if (CrawlMode.Value == true) {

			PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.StayAway);	

				Health = 0;
				if (!remove) StartCoroutine(RemoveBody());
				return;
		}

		// Random.Range(0,100) on ints yields 0 to 99, so LegShootOff = 30 gives a 30% chance.
		if (sender.name.Contains ("leg") && Random.Range(0,100) < LegShootOff) {
						
			PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.BreakIt);	
				
			StatisticsManager.Instance.LegShots++;				
			
				// Limbs are shrunk rather than destroyed so that Regenerate can restore their
				// scale from Collapsed.
				sender.transform.localScale = Eplsilon;
				
				Collapsed.Add (sender);
				clone = Instantiate (BloodSpray, sender.transform.position, sender.transform.localRotation) as GameObject;
				clone.transform.SetParent (sender.transform);
				clone.SetActive (true);
				
				clone = Instantiate (BloodChunk, sender.transform.position, sender.transform.localRotation) as GameObject;
				clone.SetActive (true);
				
				SharedBool Tocrawl = (SharedBool)ZombieAI.GetVariable ("Tocrawl");
				Tocrawl.Value = true;
				anim.SetBool ("Crawl", true);
				
				StartCoroutine (Undertaker ());
				return;
		} 
		else if (sender.name.Contains ("arm") && Random.Range(0,100) < ArmShootOff) {

			PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.BreakIt);		
			StatisticsManager.Instance.ArmShots++;

				sender.transform.localScale = Eplsilon;
				
				
				Collapsed.Add (sender);
				clone = Instantiate (BloodSpray, sender.transform.position, sender.transform.localRotation) as GameObject;
				clone.transform.SetParent (sender.transform);
				clone.SetActive (true);
				
				clone = Instantiate (BloodChunk, sender.transform.position, sender.transform.localRotation) as GameObject;
				clone.SetActive (true);

				Health -= 20;
		}
		
		// This is a separate if, so a head hit is checked even after an arm hit. Every head hit
		// kills, and HeadExplode only decides whether the head is blown off.
		if (sender.name.Contains ("head")) {

			PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.Headshot);
			StatisticsManager.Instance.HeadShots++;				

			if(Random.Range(0,100) < HeadExplode)
			{
				headoff = true;
				
				sender.transform.localScale = Eplsilon;
				
				
				Collapsed.Add (sender);
				clone = Instantiate (BloodSpray, sender.transform.position, sender.transform.localRotation) as GameObject;
				clone.transform.SetParent (sender.transform);
				clone.SetActive (true);
				
				clone = Instantiate (BloodChunk, sender.transform.position, sender.transform.localRotation) as GameObject;
				clone.SetActive (true);
			}
		
	
					Health = 0;
			
		} else {
				
			SharedBool Hitreaction = (SharedBool)ZombieAI.GetVariable ("Damage");
			
			Hitreaction.Value = true;
				// At level 1 (100 health) five body hits kill.
				Health -= 20;

		}
		
		
	}

	/// <summary>
	/// Sets Found on each child of Area, waiting 0.1 s between children so the alert spreads
	/// gradually. Every child needs a BehaviorTree with a Found variable.
	/// </summary>
	IEnumerator HiveMind(GameObject Area, bool distancecheck , float distance)
	{
		foreach(Transform t in Area.transform)
		{
			bool InHive = true;

			// Distance is measured before the wait, so a zombie that moves away during the delay
			// is still alerted.
			if(true == distancecheck && Vector3.Distance(transform.position,t.position) > distance)
			{
				InHive = false;
			}
			
			yield return  new WaitForSeconds(0.1f);
			if(true == InHive)
			{		
				SharedBool Found = (SharedBool)t.gameObject.GetComponent<BehaviorTree>().GetVariable("Found");
				Found.Value = true;
			}
			
			}

	}
	
	
	public void Regenerate(GameObject area)
	{
		SharedBool Die = (SharedBool)ZombieAI.GetVariable ("Die");

		// Only a zombie that is already inactive (parked or never spawned) is reused.
		if (!this.gameObject.activeSelf) {

			// Clears the previous life's Undertaker and other coroutines before the state is
			// rebuilt.
			StopAllCoroutines ();

			foreach (GameObject g in Collapsed) {
				g.transform.localScale = Vector3.one;
			}

			Collapsed.Clear ();

		
			Vector3 size = area.GetComponent<BoxCollider> ().size;
		
			// Picks a random x and z inside the BoxCollider's size, centred on the area's
			// position, at the area's own height.
			transform.position = new Vector3 (Random.Range (area.transform.position.x - (size.x / 2), area.transform.position.x + (size.x  / 2)), area.transform.position.y, Random.Range (area.transform.position.z - (size.z/2) , area.transform.position.z + (size.z/2)));
		
			transform.SetParent (area.transform);

			SharedBool Found = (SharedBool)ZombieAI.GetVariable ("Found");
		
			Found.Value = false;
		
			SharedBool EatMode = (SharedBool)ZombieAI.GetVariable ("EatMode");
		
			EatMode.Value = false;
		
			SharedBool CrawlMode = (SharedBool)ZombieAI.GetVariable ("CrawlMode");
		
			CrawlMode.Value = false;
		
			SharedBool damagemode = (SharedBool)ZombieAI.GetVariable ("Damage");

			damagemode.Value = false;

			Die.Value = false;
			
			this.gameObject.SetActive (true);


			anim.SetBool ("Run", false);
			anim.SetBool ("HitLeft", false);
			anim.SetBool ("HitRight", false);
			anim.SetBool ("Crawl", false);
			anim.SetBool ("Eat", false);
			anim.SetBool ("Falldown", false);
			anim.SetInteger ("DeathType", 0);
			anim.SetInteger ("IdleType", 1);
			anim.SetInteger ("WalkType", 1);
			anim.SetInteger ("AttackType", 0);

			// Health is written directly, so the sentinel path is not used again on reuse.
			Health =  100 + 20 * (StatisticsManager.Instance.GetLevelByXP(StatisticsManager.Instance.XP)-1);

			GetComponent<spawn>().Spawn();

			// Undertaker is restarted because StopAllCoroutines above ended the earlier one.
			StartCoroutine (Undertaker ());	

		}

	}
	
}
