using UnityEngine;

/// <summary>
/// Pelvis hit zone: hits pass their damage to the agent, and explosions deal its full current
/// health.
/// </summary>
public class Zombie_Pelvis : Zombie_Damager {

    override public void Hit(int damage)
    {
        Agent.TakeDamage(damage);
    }

    override public void Explosion(Vector3 position)
    {
        Agent.TakeDamage(Agent.Health);
    }

    /// <summary>
    /// Empty override, so blowing it up has no effect on this part.
    /// </summary>
    override public void BlowIt() {}
}
