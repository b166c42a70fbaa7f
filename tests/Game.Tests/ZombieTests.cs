using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ZombieTests : World
{
    public ZombieTests()
    {
        DropDestroyedPooledObjects();
        // Auto fire would shoot zombies in view by itself: off, as the settings screen sets it.
        PlayerBinaryDataManager.SettingsData.AutoFire = false;
    }

    // Menu -> New game -> Play, behind the licence check (it runs mid-splash and requests the
    // quit, which the test host does not act on); the opening dialogue is closed with Next and OK,
    // and the level script's StartSpawn step starts the respawner.
    static void PlayFirstLevel()
    {
        SceneManager.LoadScene("_MainMenu");
        Do("wait 5", "click NewGame", "wait 1", "click StartButton", "wait 5", "click Next", "wait 1", "click OK", "wait 1");
    }

    static void PlayArena()
    {
        SceneManager.LoadScene("_MainMenu");
        Do("wait 5", "click ArenaSelect", "wait 1", "click Level(Clone)", "wait 3");
    }

    static AI_Agent_Enemy[] Zombies()
    {
        return Object.FindObjectsOfType<AI_Agent_Enemy>();
    }

    static void Kill(AI_Agent_Enemy zombie)
    {
        // As a weapon's shot does: "Hit" on the collider it hit, here the head.
        zombie.transform.Find("Pelvis/Head").SendMessage("Hit", 10);
    }

    [Fact]
    public void StoryLevelSpawnsHiddenZombiesWithinEachPointsLimit()
    {
        PlayFirstLevel();
        Assert.True(Dispather.GetInstance().Respawner.IsSpawn);
        Do("wait 10");

        SpawnPoint[] points = Object.FindObjectsOfType<SpawnPoint>();
        Assert.NotEmpty(Zombies());
        Assert.True(Zombies().Length <= 15);
        Assert.All(points, point => Assert.InRange(point.spawned, 0, point.spawnlimit));
        Assert.All(Zombies(), zombie => Assert.Contains(zombie.point, points));

        // Killed zombies leave room under the cap, but a point never spawns past its limit: the
        // level holds as many zombies as its points' limits add up to.
        for (int round = 0; round < 8; round++)
        {
            foreach (AI_Agent_Enemy zombie in Zombies().Where(z => z.Health > 0))
            {
                Kill(zombie);
            }
            Do("wait 7");
        }
        Assert.Equal(points.Sum(point => point.spawnlimit), StatisticsManager.Instance.Kills);
        Assert.Empty(Zombies());
    }

    // Walks the player past the barricade into the hall, where zombies see or hear him.
    static void WalkIntoTheHall(int seconds)
    {
        Do("axis MoveJoystick 0 1", "wait 6", "axis MoveJoystick 0 0", "wait " + seconds);
    }

    [Fact]
    public void ZombieChasesOnlyThePlayerItSeesAndBitesHim()
    {
        PlayFirstLevel();
        Do("wait 10");
        // Behind the barricade and the wall, out of sight and hearing: nobody chases.
        Assert.All(Zombies(), zombie => Assert.Null(zombie.CurrentTarget));

        WalkIntoTheHall(4);
        GameObject player = Camera.main.gameObject;
        Assert.Contains(Zombies(), zombie => zombie.CurrentTarget == player);
        Assert.True(StatisticsManager.Instance.Bites > 0);
        Assert.True(player.GetComponent<Agent_Human>().Health < 100);
    }

    [Fact]
    public void HitZombieDiesIsCountedOnceAndGoesBackToItsPool()
    {
        PlayFirstLevel();
        Do("wait 10");
        WalkIntoTheHall(1);
        AI_Agent_Enemy biter = Zombies().First(zombie => zombie.CurrentTarget != null);
        biter.transform.Find("Pelvis/Spine").SendMessage("Hit", 40);
        Assert.Equal(60, biter.Health);

        Kill(biter);
        Do("wait 0.1");
        Assert.Equal(NewAI.AIUnitState.Dead, biter.GetUnit().State);
        Kill(biter);
        Assert.Equal(1, StatisticsManager.Instance.Kills);
        Assert.Equal(1, StatisticsManager.Instance.HeadShots);

        // The others that come at the player fall too, while the body waits out its corpse time
        // and goes back to its pool once: it leaves its point's list, and a zombie taken out
        // again (once, at one point) starts alive.
        int killed = 1;
        for (int i = 0; i < 12; i++)
        {
            foreach (AI_Agent_Enemy zombie in Zombies().Where(z => z.Health > 0 && z.CurrentTarget != null))
            {
                Kill(zombie);
                killed++;
            }
            Do("wait 0.5");
        }
        Assert.Equal(killed, StatisticsManager.Instance.Kills);
        Assert.True(Camera.main.GetComponent<Agent_Human>().Health > 0);
        Assert.InRange(Object.FindObjectsOfType<SpawnPoint>().SelectMany(point => point.Spawned).Count(zombie => zombie == biter), 0, 1);
        Assert.True(!biter.gameObject.activeSelf || biter.Health == 100);
        Assert.True(Zombies().Length <= 15);
    }

    // A zombie shot down to one leg crawls on after its target, to where the target is now.
    [Fact]
    public void ZombieThatLosesALegCrawlsAfterThePlayer()
    {
        PlayFirstLevel();
        Do("wait 10");
        WalkIntoTheHall(1);
        GameObject player = Camera.main.gameObject;
        foreach (AI_Agent_Enemy biter in Zombies().Where(z => z.CurrentTarget != null))
        {
            Kill(biter);
        }
        // A shot brings one from the hall; leg shots fell it on its way.
        AI_Agent_Enemy zombie = Zombies().First(z => z.CurrentTarget == null && (z.transform.position - player.transform.position).magnitude is > 8 and < 20);
        zombie.transform.Find("Pelvis/Spine").SendMessage("Hit", 10);
        Do("wait 1.6");
        while (zombie.GetUnit().LegsCount == 2)
        {
            zombie.transform.Find("Pelvis/LeftLeg").SendMessage("Hit", 10);
        }
        Do("wait 2", "axis MoveJoystick 0 -1", "wait 0.5", "axis MoveJoystick 0 0", "wait 0.5");
        Assert.Equal(NewAI.AIUnitState.Crawl, zombie.GetUnit().State);
        Assert.Equal(player.transform.position, zombie.GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void ArenaSendsEveryZombieAfterThePlayerAndKeepsScoreAndTime()
    {
        PlayArena();
        // One zombie every 0.3 s, not one a frame: three seconds in, the arena is under its cap.
        Assert.InRange(Zombies().Length, 1, 10);
        Do("wait 2");
        GameObject player = Camera.main.gameObject;
        Assert.True(Dispather.GetInstance().Respawner.ArenaMode);
        Assert.NotEmpty(Zombies());
        Assert.All(Zombies(), zombie => Assert.Same(player, zombie.CurrentTarget));

        Do("wait 30");
        string screen = Do("screen");
        Assert.Contains("GameOverPanel", screen);
        Assert.Matches("Kills 0\\s+Shots 0\\s+Hits 0\\s+Headshots 0\\s+Bites \\d+\\s+Time [1-9]", screen);
        // The fatal bite is counted on the panel too.
        Assert.Matches("Bites " + StatisticsManager.Instance.Bites + "\\s", screen);
    }

    // The respawner and the pooled zombies outlive scenes: the level left takes its zombies,
    // its spawning and its arena mode with it.
    [Fact]
    public void LeavingTheArenaForTheMenuPoolsItsZombiesAndStopsSpawning()
    {
        PlayArena();
        Do("wait 2");
        Assert.NotEmpty(Zombies());
        // The bodies' corpse time runs out as the player leaves: each goes back to its pool once.
        foreach (AI_Agent_Enemy zombie in Zombies())
        {
            Kill(zombie);
        }
        Do("wait 5.05", "click Pause", "click Abort", "click Menu", "wait 2");
        IRespawner respawner = Dispather.GetInstance().Respawner;
        Assert.Empty(Zombies());
        Assert.False(respawner.IsSpawn);
        Assert.False(respawner.ArenaMode);
        // So the next level spawns no more than its cap.
        Do("click NewGame", "wait 1", "click StartButton", "wait 5", "click Next", "wait 1", "click OK", "wait 10");
        Assert.True(Zombies().Length <= 15);
    }

    [Fact]
    public void ShotsBringTheIdleZombiesToThePlayer()
    {
        PlayFirstLevel();
        Do("wait 10");
        Assert.All(Zombies(), zombie => Assert.Null(zombie.CurrentTarget));
        Do("click Shoot", "wait 0.5", "click Shoot", "wait 0.5", "click Shoot", "wait 15");
        Assert.Contains(Zombies(), zombie => zombie.CurrentTarget == Camera.main.gameObject);
    }

    [Fact]
    public void ZombiesOfTheNextLevelChaseTheNewPlayer()
    {
        PlayFirstLevel();
        Dispather.GetInstance().Signal.Dispatch(Signal.G_LevelComplete);
        Do("wait 1", "click NextLevel", "wait 5", "click Next", "wait 1", "click OK", "wait 1");
        WalkIntoTheHall(10);

        // The AI outlives the level; the first level's player left its targets with his scene.
        GameObject player = Camera.main.gameObject;
        Assert.Same(player, Assert.Single(NewAI.GetInstance().AITargets).go);
        // Its own zombies: their spawn points are in the new level.
        Assert.Contains(Zombies(), zombie => zombie.CurrentTarget == player && zombie.point != null);
        Assert.All(Zombies(), zombie => Assert.True(zombie.point != null || zombie.Health <= 0));
    }

    // Past the hall the level goes on through a chain of rooms (AreaStore, AreaYard, AreaExit): from
    // AreaExit the start area is four steps away, one beyond the three kept active.
    [Fact]
    public void WalkingFourAreasOnSwitchesTheStartOffAndPoolsItsIdleZombies()
    {
        PlayFirstLevel();
        Do("wait 10");
        SpawnPoint[] start = Object.FindObjectsOfType<SpawnPoint>().Where(point => point.name == "AreaStart_Point").ToArray();
        AI_Agent_Enemy[] theirs = start.SelectMany(point => point.Spawned).ToArray();
        Assert.NotEmpty(theirs);

        Do("axis MoveJoystick 0 1", "wait 21.5", "axis MoveJoystick 0 0", "wait 2");
        GameObject player = Camera.main.gameObject;
        Assert.All(start, point => Assert.False(point.allowed));
        Assert.All(start, point => Assert.Empty(point.Spawned));
        // Those not after the player went back to their pools; those chasing him stay on him.
        Assert.Contains(theirs, zombie => !zombie.gameObject.activeSelf);
        Assert.All(theirs, zombie => Assert.True(!zombie.gameObject.activeSelf || zombie.CurrentTarget == player));
        Assert.Contains(Object.FindObjectsOfType<SpawnPoint>(), point => point.name == "AreaHall_Point" && point.allowed);
    }

    [Fact]
    public void MobComesFromTheLastQueuedNeighbourTwoMinutesIntoTheLevel()
    {
        PlayFirstLevel();
        // The player kills what comes until the level's points have spent their limits.
        for (int round = 0; round < 3; round++)
        {
            foreach (AI_Agent_Enemy zombie in Zombies().Where(z => z.Health > 0))
            {
                Kill(zombie);
            }
            Do("wait 7");
        }
        Do("wait 90");
        Assert.Empty(Zombies());

        // The mob timer (120 s from StartSpawn) runs out: the mob comes from the point AreaStart
        // queued last (AreaYard's, three steps away), with its sound, and goes for the player.
        Do("wait 12");
        SpawnPoint yard = Object.FindObjectsOfType<SpawnPoint>().Single(point => point.name == "AreaYard_Point");
        // One mob of ten, with one sound.
        Assert.Equal(10, Zombies().Length);
        Assert.All(Zombies(), zombie => Assert.Same(yard, zombie.point));
        Assert.All(Zombies(), zombie => Assert.Same(Camera.main.gameObject, zombie.CurrentTarget));
        Assert.Equal("Mob_Incoming", Assert.Single(yard.GetComponents<AudioSource>()).clip.name);
    }
}
