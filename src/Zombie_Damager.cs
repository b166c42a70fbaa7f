using UnityEngine;

/// <summary>
/// A hit zone on a zombie's body (a collider on a bone). Weapons call Hit on it; the damage goes
/// to the zombie's AI_Agent and the body part is counted in the level statistics. The part is
/// read from the bone's name: "head", "leg" (or "knee"), "arm", anything else is the body.
/// </summary>
public class Zombie_Damager : MonoBehaviour
{
    public enum BodyPart
    {
        Body,
        Head,
        Arm,
        Leg
    }

    public AI_Agent Agent;

    /// <summary>
    /// Percent chance that a leg hit shoots the leg off, which makes the zombie crawl.
    /// </summary>
    public int LegShootOff = 30;

    protected BodyPart Part;

    /// <summary>
    /// Called once by Pools after the zombie is created. The agent is looked up through the
    /// parents by GetComponent, which also works while the pooled object is inactive.
    /// </summary>
    public virtual void Init()
    {
        Transform t = transform;
        while (Agent == null && t != null)
        {
            Agent = t.GetComponent<AI_Agent>();
            t = t.parent;
        }

        string bone = name.ToLowerInvariant();
        if (bone.Contains("head"))
            Part = BodyPart.Head;
        else if (bone.Contains("leg") || bone.Contains("knee"))
            Part = BodyPart.Leg;
        else if (bone.Contains("arm"))
            Part = BodyPart.Arm;
        else
            Part = BodyPart.Body;
    }

    /// <summary>
    /// Any head hit kills. A leg hit may shoot the first leg off; once the zombie has fallen
    /// (CanShootSecondLeg) the second leg goes with the next leg hit.
    /// </summary>
    public virtual void Hit(int damage)
    {
        if (Agent.Health <= 0)
            return;

        switch (Part)
        {
            case BodyPart.Head:
                StatisticsManager.GetInstance().HeadShots++;
                damage = Agent.Health;
                break;
            case BodyPart.Arm:
                StatisticsManager.GetInstance().ArmShots++;
                break;
            case BodyPart.Leg:
                StatisticsManager.GetInstance().LegShots++;
                ShootLeg();
                break;
        }

        Agent.TakeDamage(damage);
    }

    /// <summary>
    /// An explosion kills the zombie outright.
    /// </summary>
    public virtual void Explosion(Vector3 position)
    {
        Agent.TakeDamage(Agent.Health);
    }

    /// <summary>
    /// A killer trigger (a fall, a crusher) kills the zombie outright.
    /// </summary>
    public virtual void BlowIt()
    {
        Agent.TakeDamage(Agent.Health);
    }

    private void ShootLeg()
    {
        AI_Agent_Enemy enemy = Agent as AI_Agent_Enemy;
        if (enemy == null)
            return;

        NewAI.AIUnit unit = enemy.GetUnit();
        if (unit.LegsCount == 2 && Random.Range(0, 100) < LegShootOff)
            unit.LegsCount = 1;
        else if (unit.LegsCount == 1 && unit.CanShootSecondLeg)
            unit.LegsCount = 0;
    }
}
