/*
 * Declares a Save extension method callable on any ScriptableObject.
 */
using UnityEngine;

public static class ScriptabeObjectExtension
{
	public static void Save (this ScriptableObject asset)
	{
	}
}
