using UnityEngine;

/// <summary>
/// The current objective the navigator arrow points to; none (null) hides the arrow.
/// </summary>
public static class ObjectiveManager
{
	public static Transform Target;
}
