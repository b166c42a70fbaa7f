using System.Collections;
using Smooth.Pools;
using UnityEngine;

/// <summary>
/// A pooled zombie. Created once by Pools (Init registers it with NewAI), taken from its pool by
/// the respawner and reset each time it is switched on, and handed back to the respawner some
/// seconds after death.
/// </summary>
public class AI_Agent_Enemy : AI_Agent
{
    /// <summary>
    /// Pool this enemy came from; the respawner puts it back there.
    /// </summary>
    public Pool<GameObject> pool;

    /// <summary>
    /// Spawn point that spawned it, or null; cleared by the respawner when the enemy is pooled.
    /// </summary>
    public SpawnPoint point;

    /// <summary>
    /// Index of this enemy's unit in NewAI.AIUnits.
    /// </summary>
    public int NewAIid = -1;

    /// <summary>
    /// Damage of one bite, and the time between bites while attacking.
    /// </summary>
    public int Damage = 10;
    public float AttackDelay = 1f;

    /// <summary>
    /// Seconds the body stays after death before it goes back to the pool.
    /// </summary>
    public float CorpseTime = 5f;

    private bool isInited;
    private bool isDead;
    private float attackTimer;

    /// <summary>
    /// Health grows 20 per player level: level 1 gives 100, level 3 gives 140.
    /// </summary>
    private int LevelHealth
    {
        get
        {
            StatisticsManager stats = Singleton<StatisticsManager>.GetInstance();
            return 100 + 20 * (stats.GetLevelByXP(stats.XP) - 1);
        }
    }

    public void Init()
    {
        Health = LevelHealth;
        NewAIid = Singleton<NewAI>.GetInstance().RegisterEnemyUnit(gameObject);
        isInited = true;
    }

    public NewAI.AIUnit GetUnit()
    {
        return Singleton<NewAI>.GetInstance().AIUnits[NewAIid];
    }

    /// <summary>
    /// Each spawn starts fresh: full health, no target, and the unit's state machine reset, which
    /// also picks arena chase or idle from ArenaMode set by the respawner.
    /// </summary>
    private void OnEnable()
    {
        if (!isInited)
            return;

        isDead = false;
        attackTimer = 0;
        CurrentTarget = null;
        Health = LevelHealth;
        GetUnit().Init();
    }

    /// <summary>
    /// Bites stand in for the attack animation's event: while the unit attacks a living target, one
    /// bite lands every AttackDelay seconds.
    /// </summary>
    private void Update()
    {
        if (!isInited || isDead || CurrentTarget == null || GetUnit().State != NewAI.AIUnitState.Attack)
        {
            attackTimer = 0;
            return;
        }

        AI_Agent target = CurrentTarget.GetComponent<AI_Agent>();
        if (target != null && target.Health <= 0)
            return;

        attackTimer += Time.deltaTime;
        if (attackTimer >= AttackDelay)
        {
            attackTimer = 0;
            // Counted first, so the end panel that a fatal bite opens counts it too.
            StatisticsManager.GetInstance().Bites++;
            CurrentTarget.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Counts the kill once per life and leaves the spawn point's list, so the point neither
    /// despawns nor wakes this body again.
    /// </summary>
    public override void Die()
    {
        if (isDead)
            return;
        isDead = true;

        StatisticsManager.GetInstance().Kills++;
        if (point != null)
            point.Spawned.Remove(this);

        if (isActiveAndEnabled)
            StartCoroutine(RemoveBody());
    }

    private IEnumerator RemoveBody()
    {
        yield return new WaitForSeconds(CorpseTime);
        Singleton<Dispather>.GetInstance().Respawner.Despawn(this);
    }
}
