using UnityEngine;

/// <summary>
/// Applies the quality settings of PlayerBinaryDataManager.SettingsData to the engine.
/// </summary>
public class GraphicsOptimizer : Singleton<GraphicsOptimizer>
{
    // Devices with less memory (MB) get smaller pools and fewer enemies at once.
    const int LowMemorySize = 2048;

    public bool hasLowMemory
    {
        get { return SystemInfo.systemMemorySize < LowMemorySize; }
    }

    /// <summary>
    /// Fewer skinned meshes (enemies) on low memory devices and at the lowest quality.
    /// </summary>
    public bool isLimitSkinnedMeshes
    {
        get { return hasLowMemory || PlayerBinaryDataManager.SettingsData.QualityLevel == 0; }
    }

    void InitOnAwake()
    {
        Set();
    }

    /// <summary>
    /// Quality levels 0 to 2; no stored level (-1) picks one by memory.
    /// </summary>
    public void Set()
    {
        int level = PlayerBinaryDataManager.SettingsData.QualityLevel;
        if (level < 0)
        {
            level = hasLowMemory ? 0 : 1;
        }
        QualitySettings.SetQualityLevel(level, true);
        AA(PlayerBinaryDataManager.SettingsData.AA);
    }

    public void AA(bool value)
    {
        QualitySettings.antiAliasing = value ? 4 : 0;
    }
}
