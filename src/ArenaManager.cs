/*
 * Spawns arena waves by releasing children of this object into the DeadPool object. Start records
 * the kill count and triggers the first wave. Each Spawn restarts both a timer loop and a
 * kill-check loop. Each wave also raises the kill threshold by its initial value.
 */
using System.Collections;
using UnityEngine;
public class ArenaManager : MonoBehaviour {
    private int killscache;
    public int ZombiesIncrement;
    public int KillsThreshold;
    public float TimeThreshold;
    private int KillsThresholdcache;
    private GameObject DeadPool;

	void Start ()
    {
        killscache = StatisticsManager.Instance.Kills;
        KillsThresholdcache = KillsThreshold;
        DeadPool = GameObject.Find("DeadPool");
        Spawn(ZombiesIncrement);
	}
    IEnumerator SpawnByTimer(float threshold)
    {
        while (true)
        {
            yield return new WaitForSeconds(threshold);
            Spawn(ZombiesIncrement);
        }
    }
    IEnumerator SpawnByKills(int threshold)
    {
        while (true)
        {
            yield return new WaitForSeconds(5f);
            // killscache is set only in Start, so kills are counted from the start of the arena
            // rather than from the last wave.
            if (StatisticsManager.Instance.Kills - killscache > threshold )
            { 
                Spawn(ZombiesIncrement);
            }
        }
    }
    void Spawn(int count)
    { 
        StopAllCoroutines();
        // The loop runs count + 1 times, because i goes from 0 to count inclusive.
        for (int i = 0; i <= count; i++)
        {
            if (transform.childCount > 0)
            {
                transform.GetChild(0).SetParent(DeadPool.transform);
            }
        }
        StartCoroutine(SpawnByKills(KillsThreshold));
        StartCoroutine(SpawnByTimer(TimeThreshold));
        // The threshold grows linearly, for example 10, 20, 30. The coroutine above already
        // received the value from before this increase.
        KillsThreshold += KillsThresholdcache;
    }
}
