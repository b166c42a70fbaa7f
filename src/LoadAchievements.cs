using UnityEngine;

/// <summary>
/// Declares no members, so attaching it adds nothing beyond its type.
/// </summary>
public class LoadAchievements : MonoBehaviour
{
}
