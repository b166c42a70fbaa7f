/*
 * Serializable map from a preference name to a value of any object type.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BinaryPlayerPrefs
{
	public Dictionary<string, object> PrefsDictionary = new Dictionary<string, object>();
}
