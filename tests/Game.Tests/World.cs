using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an emptied world with the example's scenes and assets registered.</summary>
public abstract class World
{
    static World()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", folder);
        Scenes.Register();
    }

    protected World()
    {
        Engine.Reset();
        // A fresh install: the game's static save cache outlives the reset, as in Unity, so drop it.
        PlayerBinaryDataManager.Prefs = null;
    }

    /// <summary>
    /// The game's pools (Pools.Enemies, Pools.Effects) are static and survive Engine.Reset, as in
    /// Unity, still holding the zombies and effects the reset destroyed: drop those, so the pools
    /// hand out live ones as on a fresh start. Tests that play a level call it.
    /// </summary>
    protected static void DropDestroyedPooledObjects()
    {
        foreach (Smooth.Pools.Pool<GameObject> pool in Pools.Enemies.EnemyPools.Concat(Pools.Effects.EffectPools))
        {
            GameObject live;
            while ((live = pool.Borrow()) == null)
            {
            }
            pool.Release(live);
        }
    }

    /// <summary>Runs a command of the start, as `dotnet run --project example` reads it.</summary>
    protected static string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Host.Command(command, output);
        }
        return output.ToString();
    }
}
