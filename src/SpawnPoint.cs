/*
 * Marks a place where enemies can spawn and tracks the enemies it has produced. Setting allowed
 * tells the respawner to spawn from this point or drop it, and disallowing also despawns its
 * enemies. The AllowedEnemies flags choose which enemy pools it draws from, computed once on
 * demand. The spawned counter despawns everything when it goes over spawnlimit.
 */
using UnityEngine;
using Smooth.Pools;
using System;
using System.Collections.Generic;

public class SpawnPoint : MonoBehaviour
{
    [Flags]
    public enum EnemyClasses
    {
        Doctor = 1,
        Worker = 2,
        Office = 4,
        Sport = 8,
        Military = 16,
        Civillian = 32,
        Police = 64,
    }

    public bool DrawPath;

    bool _allowed;
    /// <summary>
    /// The setter acts on every assignment, even when the value is unchanged, so each false
    /// assignment despawns again.
    /// </summary>
    public bool allowed {
        get
        {
            return _allowed;
        }
        set
        {
            _allowed = value;
            if (value)
            {
                Dispather.GetInstance().Respawner.Spawn(this);
            }
            else
            {
                Dispather.GetInstance().Respawner.SpawnRemove(this);
                Despawn();
            }

        }
    }

    int _hasArea=0;
    public int hasArea
    {
        get { return _hasArea; }
        set
        {
            _hasArea = value;
            // Any positive count forces the point off. Zero or below leaves allowed as it is.
            if (value>0)
            {
                allowed = false;
            }
        }
    }
    public float DistanceFromStart,MagnitudeFromStart;
    public float Hardness;

    [EnumFlag]
    public EnemyClasses AllowedEnemies = SpawnPoint.EnemyClasses.Doctor | SpawnPoint.EnemyClasses.Worker | SpawnPoint.EnemyClasses.Office | SpawnPoint.EnemyClasses.Sport | SpawnPoint.EnemyClasses.Military | SpawnPoint.EnemyClasses.Civillian | SpawnPoint.EnemyClasses.Police;
    List<Pool<GameObject>> AllowedPools = new List<Pool<GameObject>>();

    public List<AI_Agent_Enemy> Spawned = new List<AI_Agent_Enemy>();
    public int spawnlimit = 1;
    public int _spawned = 0;

    public List<Pool<GameObject>> GetAllowedPools()
    {
        // An empty result counts as not computed, so a point with no flags set recomputes on each
        // call.
        if (AllowedPools.Count == 0) AllowedPools = CalculateAllowedPools();
        return AllowedPools;
    }

    private List<Pool<GameObject>> CalculateAllowedPools()
    {
        List<Pool<GameObject>> p = new List<Pool<GameObject>>();

        // Each set flag appends the pools found under that class name.
        if (IsSet(AllowedEnemies, EnemyClasses.Doctor)) p.AddRange(Pools.Enemies.GetEnemyPoolByName("Doctor"));
        if (IsSet(AllowedEnemies, EnemyClasses.Worker)) p.AddRange(Pools.Enemies.GetEnemyPoolByName("Worker"));
        if (IsSet(AllowedEnemies, EnemyClasses.Office)) p.AddRange(Pools.Enemies.GetEnemyPoolByName("Office"));
        if (IsSet(AllowedEnemies, EnemyClasses.Sport)) p.AddRange(Pools.Enemies.GetEnemyPoolByName("Sport"));
        if (IsSet(AllowedEnemies, EnemyClasses.Military)) p.AddRange(Pools.Enemies.GetEnemyPoolByName("Military"));
        if (IsSet(AllowedEnemies, EnemyClasses.Civillian)) p.AddRange(Pools.Enemies.GetEnemyPoolByName("Civillian"));
        if (IsSet(AllowedEnemies, EnemyClasses.Police)) p.AddRange(Pools.Enemies.GetEnemyPoolByName("Police"));

        return p;
    }

    public static bool IsSet(EnemyClasses value, EnemyClasses flag)
    {
        // True only when every bit of flag is also set in value.
        return (value & flag) == flag;
    }

    public int spawned
    {
        get
        {
            return _spawned;
        }
        set
        {
            // Going over spawnlimit despawns the current enemies after the new count is stored, so
            // the count drops by those handed back.
            _spawned = value;
            // Example: with spawnlimit 1 and two enemies listed, setting 2 stores 2, then Despawn
            // hands both back and leaves 0. Assigning _spawned directly skips this check.
            if (value > spawnlimit) Despawn();
        }
    }

    void Despawn()
    {
        if (Spawned.Count > 0)
        {
            Dispather.GetInstance().Respawner.Despawn(Spawned.ToArray());

            // The count drops by the number of enemies handed back, and the list is emptied.
            _spawned -= Spawned.Count;

            Spawned.Clear();
        }
    }
}
