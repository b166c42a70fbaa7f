/*
 * Keeps its GameObject active only while the nearest parent AI_Agent has health above zero,
 * rechecked on every health-change event.
 */
using System;
using UnityEngine;

public class HideOnDie : MonoBehaviour
{
    private void Start()
    {
        this.aiAgent = this.aiAgent ?? base.GetComponentInParent<AI_Agent>();
        this.aiAgent.OnHealthChanged += new Action(this.CheckHealth);
    }

    private void CheckHealth()
    {
        base.gameObject.SetActive(this.aiAgent.Health > 0);
    }

    private AI_Agent aiAgent;
}
