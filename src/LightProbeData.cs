/*
 * Editor-creatable asset that stores a single LightProbes reference for reuse.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(menuName = "Game/Environment/LightProbeData")]
public class LightProbeData : ScriptableObject
{
    public LightProbes probes;
}
