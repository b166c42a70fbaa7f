/*
 * Divides the level into box-shaped areas that switch spawn points on and off around the player.
 * Init claims the spawn points inside this area's box, keeps a number scaled to its floor area and
 * destroys the rest. When the player's capsule enters, FillList walks the Neighbors graph: areas
 * up to Depth steps away go to the activation list, and those one step further go to the
 * deactivation list. A coroutine then sets allowed on their points, one area per frame, and
 * CullRenderers toggles the areas' mesh renderers.
 */
using UnityEngine;
using Smooth.Pools;
using System;
using System.Collections.Generic;
using System.Collections;

public class SpawnArea : MonoBehaviour
{

    [SerializeField]
    public List<SpawnArea> Neighbors = new List<SpawnArea>();
    /// <summary>
    /// Number of neighbour steps kept active. Areas exactly Depth + 1 steps away are the ones
    /// switched off.
    /// </summary>
    const int Depth = 3;
    /// <summary>
    /// Set while this area's points are allowed, so ProcessList only touches areas whose state
    /// changes.
    /// </summary>
    private bool _active = false; 

    public List<SpawnArea> ActivationList = new List<SpawnArea>();
    public List<SpawnArea> DeactivationList = new List<SpawnArea>();
    private SpawnPoint MobPoint;

    /// <summary>
    /// Floor area, in squared collider units, for each kept spawn point.
    /// </summary>
    const Int32 AreaPerPoint = 40;
    [EnumFlag]
    public SpawnPoint.EnemyClasses AllowedEnemiesOverride = SpawnPoint.EnemyClasses.Doctor | SpawnPoint.EnemyClasses.Worker | SpawnPoint.EnemyClasses.Office | SpawnPoint.EnemyClasses.Sport | SpawnPoint.EnemyClasses.Military | SpawnPoint.EnemyClasses.Civillian | SpawnPoint.EnemyClasses.Police;
    public bool OverrideEnemies;

    [SerializeField]
    SpawnPoint[] Points;
    MeshRenderer[] ChildRenderers;
    Coroutine CurrentProcessor;
    /// <summary>
    /// Shared by all areas: the area whose ProcessList started last, so that a new entry can stop
    /// it.
    /// </summary>
    static SpawnArea CurrentProcessingArea;

    void Start()
    {
        // Without a dispatcher, Init waits until the area is entered or listed by a neighbour.
        if (FindObjectOfType<Dispather>() == null)
        {
            return;
        }
        Init();
    }

    public SpawnPoint GetRandomPoint()
    {
        // May return null, because Points can hold empty slots when fewer points lie inside than
        // LocalPopulation.
        if (Points.Length > 0)
        {
            return Points[Utils.RandomRange(0, Points.Length - 1)];
        }
        return null;
    }

    bool inited = false;

    void Init()
    {

        inited = true;

        ChildRenderers = GetComponentsInChildren<MeshRenderer>();

        List<SpawnPoint> spawnpoints = new List<SpawnPoint>();
        spawnpoints.AddRange(FindObjectsOfType<SpawnPoint>());

        BoxCollider Collider = GetComponent<BoxCollider>();
        Vector3 C = Collider.center;
        Vector3 S = Collider.size;
        Vector3 P = transform.position;

        List<SpawnPoint> CollectedPoints = new List<SpawnPoint>();

        // A point counts when it lies strictly inside the box built from world position plus
        // collider center and size, with no rotation or scale applied.
        CollectedPoints.AddRange(spawnpoints.FindAll((SpawnPoint query) =>
        {
            if (query.transform.position.x < P.x + C.x + (S.x / 2) && query.transform.position.x > P.x + C.x - (S.x / 2) &&
                query.transform.position.y < P.y + C.y + (S.y / 2) && query.transform.position.y > P.y + C.y - (S.y / 2) &&
                query.transform.position.z < P.z + C.z + (S.z / 2) && query.transform.position.z > P.z + C.z - (S.z / 2))
                return true; return false;
        }
        ));

        float Square = (S.x * S.z);

        // Integer division with a floor of one: a 20 by 10 box gives 200 / 40 = 5 points, while a
        // 5 by 6 box gives 30 / 40 = 0, raised to 1.
        int LocalPopulation = Mathf.Max(1, ((int)(Square) / AreaPerPoint));

        // Shuffling before the cut makes the choice of kept points random.
        Utils.Shuffle(ref CollectedPoints);

        Points = new SpawnPoint[LocalPopulation];

        for (int i = 0; i < CollectedPoints.Count; i++)
        {

            // Points beyond the population lose their SpawnPoint component. If fewer points were
            // found, the remaining slots stay null.
            if (i < LocalPopulation) Points[i] = CollectedPoints[i];
            else Destroy(CollectedPoints[i]);
        }

        for (int i = 0; i < Points.Length; i++)
        {
            if (Points[i] == null) continue;

            // Raising hasArea above zero makes the point disallow itself, so every claimed point
            // starts off until an area activates it.
            Points[i].hasArea = Points[i].hasArea + 1;

            if (OverrideEnemies)
                Points[i].AllowedEnemies = AllowedEnemiesOverride;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only the player's capsule counts, so other colliders tagged Player do not retrigger the
        // area.
        if (other.tag != "Player") return;

        if (!(other is CapsuleCollider)) return;

        if (!inited) Init();
        FillList(this, 0, ref ActivationList, ref DeactivationList);

        // When Respawner.IsSpawn is true, this area's points are filled to spawnlimit. Equalling
        // the limit does not trigger a despawn.
        bool FastSpawn = Dispather.GetInstance().Respawner.IsSpawn;

        for (int i = 0; i < Points.Length; i++)
        {
            if (FastSpawn) if (Points[i] != null) Points[i].spawned = Points[i].spawnlimit;
        }

        // Only one area processes at a time. The coroutine of the last entered area, which may be
        // this one, is stopped before a new one starts.
        if (CurrentProcessingArea != null)
            if(CurrentProcessingArea.CurrentProcessor!=null)
                CurrentProcessingArea.StopCoroutine(CurrentProcessingArea.CurrentProcessor);

        CurrentProcessor = StartCoroutine(ProcessList());
        CurrentProcessingArea = this;

        // Renderers switch at once, while spawn points switch over the following frames.
        CullRenderers(ref ActivationList, ref DeactivationList);

    }
    void CullRenderers(ref List<SpawnArea> activationList, ref List<SpawnArea> deactivationList)
    {
        for (int i = 0; i < activationList.Count; i++)
        {
            for (int j = 0; j < activationList[i].ChildRenderers.Length; j++)
            {
                if (activationList[i].ChildRenderers[j].enabled == false)
                    activationList[i].ChildRenderers[j].enabled = true;
            }
        }

        for (int i = 0; i < deactivationList.Count; i++)
        {
            // An area in both lists stays visible, since activation wins.
            if (!activationList.Contains(deactivationList[i]))
            {
                for (int j = 0; j < deactivationList[i].ChildRenderers.Length; j++)
                {
                    if (deactivationList[i].ChildRenderers[j].enabled)
                        deactivationList[i].ChildRenderers[j].enabled = false;
                }
            }
        }
    }

    IEnumerator ProcessList()
    {
        // Spreads the work over frames, one area per frame, so entering an area does not stall one
        // frame, and an area stopped by the next entry is never left half switched.
        for (int i = 0; i < ActivationList.Count; i++)
        {
            // Areas that are already active are skipped without waiting a frame.
            if (!ActivationList[i]._active)
            {
                ActivationList[i]._active = true;
                for (int j = 0; j < ActivationList[i].Points.Length; j++)
                {
                    // The lists are checked again for each point because they can change while
                    // the coroutine is paused.
                    if (ActivationList != null && ActivationList.Count > i)
                        if (ActivationList[i].Points != null && ActivationList[i].Points.Length > j)
                            if (ActivationList[i].Points[j] != null)
                                ActivationList[i].Points[j].allowed = true;
                }
                yield return null;
            }
        }
        for (int i = 0; i < DeactivationList.Count; i++)
        {
            if (DeactivationList[i]._active)
            {
                // Areas also reached within Depth steps stay active.
                if (!ActivationList.Contains(DeactivationList[i]))
                {
                    DeactivationList[i]._active = false;
                    for (int j = 0; j < DeactivationList[i].Points.Length; j++)
                    {
                        if (DeactivationList != null && DeactivationList.Count > i)
                            if (DeactivationList[i].Points != null && DeactivationList[i].Points.Length > j)
                                if (DeactivationList[i].Points[j] != null)
                                    DeactivationList[i].Points[j].allowed = false;
                    }
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// In every call shown, area is the same object as this. The walk can reach an area along
    /// several paths. The Contains checks keep each area once per list, but an area found both
    /// within Depth and at Depth + 1 lands in both lists.
    /// </summary>
    public void FillList(SpawnArea area, int currentdepth, ref List<SpawnArea> activationList, ref List<SpawnArea> deactivationList)
    {
        if (currentdepth > Depth + 1) return;
        // An area that started before the dispatcher existed is set up when first listed.
        if (!inited) Init();

        if (currentdepth <= Depth)
        {
            if (!activationList.Contains(this))
            {
                activationList.Add(this);
                // Areas other than the entered one (depth 0) queue one random point with the
                // respawner when first added. A null slot is skipped.
                if (currentdepth > 0 && Points.Length > 0)
                {
                    MobPoint = Points[Utils.RandomRange(0, Points.Length - 1)];
                    if (MobPoint != null) Dispather.GetInstance().Respawner.MobQueueAdd(MobPoint);
                }
            }
        }
        else
        {
            if (!deactivationList.Contains(this))
                deactivationList.Add(this);
        }


        // Areas at Depth + 1 end the walk. With Depth 3, depths 0 to 3 activate and depth 4
        // deactivates.
        if (currentdepth + 1 <= (Depth + 1))
        {
            for (int i = 0; i < area.Neighbors.Count; i++)
            {
                Neighbors[i].FillList(Neighbors[i], currentdepth + 1, ref activationList, ref deactivationList);
            }
        }
    }
}
