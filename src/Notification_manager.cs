using UnityEngine;
using BehaviorDesigner.Runtime;

/// <summary>
/// This handles zombie behavior notifications
/// </summary>
public class Notification_manager : MonoBehaviour {

    public BehaviorTree BehaviorTree;

    /// <summary>
    /// The variable name must match a shared variable named "Damage" in the behavior tree.
    /// </summary>
    private void Damage()
    {
        SharedBool temp;
        temp = true;
        BehaviorTree.SetVariable("Damage", temp);
    }
}
