/*
 * Subscribes this component's Cheater handler to ObscuredPrefs' alteration-detected event in
 * OnEnable and removes it in OnDisable, so it is registered only while the component is enabled.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;
using CodeStage.AntiCheat.ObscuredTypes;


public class CheatingProtection : MonoBehaviour
{


    [SuppressMessage("ReSharper", "UnusedMember.Local")]
    [SuppressMessage("ReSharper", "ArrangeTypeMemberModifiers")]
    void OnEnable()
    {
        if (ObscuredPrefs.onAlterationDetected != null)
        {
            foreach (var subscriber in ObscuredPrefs.onAlterationDetected.GetInvocationList())
            {
                // Delegate equality compares target and method, so this matches only an existing
                // subscription of this same instance's Cheater and prevents registering it twice.
                if (subscriber.Equals(new System.Action(Cheater)))
                {
                    return;
                }
            }
        }
        ObscuredPrefs.onAlterationDetected += Cheater;
    }

    void OnDisable()
    {
        ObscuredPrefs.onAlterationDetected -= Cheater;
    }

    void Cheater()
    {

    }

}
