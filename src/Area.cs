/*
 * Fills a box-shaped zone with zombie instances and tracks which zone the player is in. Entering
 * the trigger makes this the manager's current area for the player, and reparents zombie objects
 * under it. GenerateZombies hides existing children, builds a weighted prefab list from the
 * enabled categories, and works out a target count from the box footprint, density and hardness.
 * It then instantiates random prefabs at random spots until the child count reaches that target.
 * In arena mode it also tops up the ArenaPool object to fifteen instances.
 */
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// GenerateZombies reads this BoxCollider's size without a null check, so the component must always
/// exist.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class Area : MonoBehaviour
{
    public enum _ZombieCategory { Civilian, Office, Medical, Workers, Homeless, Police, Military };
    [System.Serializable]
    public class ZombieGeneration
    {
        public _ZombieCategory ZombieCategory;
        public int GenPriority = 1;
        public bool Generate = true;
    }
    public Area.ZombieGeneration[] ZombieList;
    public Color Gizmocolor = Color.green;
    [Range(0, 100.0f)]
    public float density = 2f;
    [Range(-1, 1.0f)]
    public float offset;
    public GameObject[] Links;
    public int MaxCount = 10;
    public int hardness_Override;
    public int hardness;


    private float capacity;
    public int count;

    private GameObject ArenaPool;
    private List<GameObject> ZombiesList = new List<GameObject>();
    /// <summary>
    /// Holds the names of spawned prefabs, which are used to cap repeats at three per prefab when
    /// variations are on.
    /// </summary>
    private List<string> GeneratedZombies = new List<string>();

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Areas_manager.Instance.CurrentArea = this.gameObject;
        }
        if (other.tag == "ZombieObject")
        { other.gameObject.transform.SetParent(this.gameObject.transform); }
    }
    public void GenerateZombies()
     {
        if (Areas_manager.Instance.Arena)
        {
            ArenaPool = GameObject.Find("ArenaPool");
        }
        foreach (Transform child in transform)
        { child.gameObject.SetActive(false); }
        foreach (Area.ZombieGeneration item in ZombieList)
        {
         if(item.Generate)
            { 
             // A prefab is added once per priority step, so GenPriority 3 makes it three times as
             // likely to be picked; zero or less adds nothing.
             for (int i = 1; i <= item.GenPriority; i++)
              {
                 foreach (var ZombiePrefab in Areas_manager.Instance.ZombiesPrefabs)
                     {
                        // Matching is by substring, so an enum value such as Police picks every
                        // prefab whose name contains "Police".
                        if (ZombiePrefab.name.Contains(item.ZombieCategory.ToString()))
                         { ZombiesList.Add(ZombiePrefab); }
                      }
               }
           }
        }
        BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
        Vector3 boxSize = boxCollider.size;
        float boxArea = boxSize.x * boxSize.z;
        count = 0;
        if(density != 0)
        {
        capacity = boxArea / density;
	    // Example: a 10 by 8 box gives an area of 80, and density 2 gives a capacity of 40.
	    // Hardness 3 plus override 2 scales this by 0.5 to give 20, which MaxCount 10 then caps at
	    // 10.
	    count = (int)(capacity * ((hardness + hardness_Override) / 10f));
	    count = Mathf.Min (count, MaxCount);
	    }
	    if(ZombiesList.Count > 0)
	    {
            // The children deactivated above still count toward childCount, so they use up part of
            // the target.
            while (gameObject.transform.childCount < count)
            {
                int rnd = 0;
                rnd = Random.Range(0, ZombiesList.Count);
                // Variations only while some prefab has fewer than three generated.
                if(Areas_manager.Instance.variations && ZombiesList.Exists(z => GeneratedZombies.FindAll(q => q == z.name).Count < 3))
                {
                    // The Exists check above ensures some prefab is still under three, so this
                    // re-roll eventually finds one.
                    do
                    {
                        rnd = Random.Range(0, ZombiesList.Count);
                    }
                    while (GeneratedZombies.FindAll(delegate (string Query){ return Query == ZombiesList [rnd].name;}).Count >= 3);
                }
                GameObject ZombieObject = Instantiate(ZombiesList[rnd]) as GameObject;
                ZombieObject.transform.position = new Vector3(Random.Range(gameObject.transform.position.x - boxSize.x / 2, gameObject.transform.position.x + boxSize.x / 2), gameObject.transform.position.y, Random.Range(gameObject.transform.position.z - boxSize.z / 2, gameObject.transform.position.z + boxSize.z / 2));
                ZombieObject.transform.SetParent(gameObject.transform);
                ZombieObject.SetActive(true);
                GeneratedZombies.Add(ZombiesList[rnd].name);
            }
            // With zero density no zombies are spawned here, yet count is reported as one.
            if (density == 0)
            { count = 1;}
            if (Areas_manager.Instance.Arena)
            {
                // ArenaPool is only looked up in arena mode, which is the same condition that
                // guards this loop. Pool fills ignore the variation cap.
                while (ArenaPool.transform.childCount < 15)
                {
                    int rnd = 0;
                    rnd = Random.Range(0, ZombiesList.Count);
                    GameObject ZombieObject = Instantiate(ZombiesList[rnd]) as GameObject;
                    ZombieObject.transform.SetParent(ArenaPool.transform);
                    // Each pooled zombie's tree is enabled and then disabled at once, so it sits
                    // in the pool with the tree off.
                    BehaviorTree tree = ZombieObject.GetComponent<BehaviorTree>();
                    tree.EnableBehavior();
                    tree.DisableBehavior();
                }
            }
        }
    }
}
