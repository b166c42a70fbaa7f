/// <summary>
/// Spawning contract. It starts and stops spawning and spawns at one or many SpawnPoint objects or
/// with a keyword. It switches fast or slow spawning and arena mode, despawns one, many or all
/// AI_Agent_Enemy instances, and keeps a mob queue of spawn points.
/// </summary>
public interface IRespawner
{
	void Init ();

    bool IsSpawn { get; }

    void StartSpawn ();
	void StopSpawn ();

    void Spawn (SpawnPoint point);
    void Spawn (SpawnPoint[] point);
    void Spawn (SpawnPoint point, string keyword);
    void SpawnRemove (SpawnPoint point);
	void SetFastSpawn ();
	void SetSlowSpawn ();

    bool ArenaMode { get; }
    void ArenaOn ();
    void ArenaOff ();

    void Despawn (AI_Agent_Enemy aiagent);
    void Despawn (AI_Agent_Enemy[] aiagents);
    void DespawnAll ();

    bool Mob { get; set; }
    void SpawnMob ();
    void SpawnMob (SpawnPoint point);
    void MobQueueAdd (SpawnPoint point);
    void MobQueueAdd (SpawnPoint[] points);
    void MobQueueRemove (SpawnPoint point);
}
