using UnityEngine;

/// <summary>
/// Shows a [Flags] enum field as a multi-choice mask in the inspector.
/// </summary>
public class EnumFlagAttribute : PropertyAttribute
{
}
