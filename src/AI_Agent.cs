using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of a character driven by NewAI: health, target, senses and route. NewAI reads it every
/// frame and decides; the agent itself only keeps the values and reports their changes.
/// </summary>
public class AI_Agent : MonoBehaviour
{
    public enum _AI_Type
    {
        Enemy_AI,
        Neutral_AI
    }

    /// <summary>
    /// One sense: within Distance a target is heard (isHear) or, for sight, seen when it is inside
    /// Angle degrees around the forward direction.
    /// </summary>
    [Serializable]
    public class FieldOfView
    {
        public float Distance;
        public bool isHear;
        public float Angle;
    }

    public _AI_Type AIType = _AI_Type.Enemy_AI;

    public FieldOfView[] FieldsOfView =
    {
        new FieldOfView { Distance = 20f, isHear = false, Angle = 120f },
        new FieldOfView { Distance = 6f, isHear = true, Angle = 360f }
    };

    public float AttackRange = 2f;
    public float AttackRangeTolerance = 1.5f;

    public List<Transform> Waypoints = new List<Transform>();
    public bool Patrol;

    public GameObject EatTarget;
    public bool ArenaMode;

    public event Action OnHealthChanged;
    public event Action OnTargetChanged;

    private int _health;
    private GameObject _currentTarget;

    /// <summary>
    /// Every set raises OnHealthChanged, so listeners such as HideOnDie also see a revive.
    /// </summary>
    public int Health
    {
        get { return _health; }
        set
        {
            _health = value;
            if (OnHealthChanged != null)
                OnHealthChanged();
        }
    }

    /// <summary>
    /// OnTargetChanged is raised only when another object is set, so a chasing unit repaths once.
    /// </summary>
    public GameObject CurrentTarget
    {
        get { return _currentTarget; }
        set
        {
            if (_currentTarget == value)
                return;
            _currentTarget = value;
            if (OnTargetChanged != null)
                OnTargetChanged();
        }
    }

    /// <summary>
    /// Message receiver as well: weapons, body parts and triggers send "TakeDamage". A dead agent
    /// takes no more damage, and health does not go below zero.
    /// </summary>
    public virtual void TakeDamage(int damage)
    {
        if (Health <= 0)
            return;
        Health = Mathf.Max(Health - damage, 0);
    }

    /// <summary>
    /// Called by NewAI once the death animation has started and the unit's AI is off.
    /// </summary>
    public virtual void Die()
    {
    }
}
