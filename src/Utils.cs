using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Both bounds are inclusive: RandomRange(0, Count - 1) can return the last index.
    /// </summary>
    public static int RandomRange(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    public static void Shuffle<T>(ref List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    /// <summary>
    /// Keeps the first occurrence of each item, in order.
    /// </summary>
    public static void RemoveDuplicates<T>(ref List<T> list)
    {
        List<T> unique = new List<T>();
        foreach (T item in list)
        {
            if (!unique.Contains(item))
            {
                unique.Add(item);
            }
        }
        list = unique;
    }

    /// <summary>
    /// Squared length of the navmesh path (sum of the squared corner segments); callers take the
    /// square root. Without a path the distance is infinite.
    /// </summary>
    public static float NavMeshDistance(Vector3 from, Vector3 to)
    {
        NavMeshPath path = new NavMeshPath();
        if (!NavMesh.CalculatePath(from, to, NavMesh.AllAreas, path))
        {
            return Mathf.Infinity;
        }
        return path.corners.sqrMagnitude();
    }

    public static bool HasNavMeshPath(Vector3 from, Vector3 to)
    {
        NavMeshPath path = new NavMeshPath();
        return NavMesh.CalculatePath(from, to, NavMesh.AllAreas, path) && path.status == NavMeshPathStatus.PathComplete;
    }

    /// <summary>
    /// True when something lies between from and to; hit holds what was hit first.
    /// </summary>
    public static bool Raycast(Vector3 from, Vector3 to, ref RaycastHit hit)
    {
        Vector3 direction = to - from;
        return Physics.Raycast(from, direction, out hit, direction.magnitude);
    }

    /// <summary>
    /// Plays the clip once on the owner's AudioSource, added on first use; no clip plays nothing.
    /// </summary>
    public static void PlayOneShot(GameObject owner, AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        AudioSource source = owner.GetComponent<AudioSource>();
        if (source == null)
        {
            source = owner.AddComponent<AudioSource>();
        }
        source.PlayOneShot(clip);
    }

    /// <summary>
    /// Licence check: a build that can tell it was altered or unsigned quits.
    /// </summary>
    public static void GenuineCheck()
    {
        if (Application.genuineCheckAvailable && !Application.genuine)
        {
            Debug.LogError("The application is not genuine");
            Application.Quit();
        }
    }
}
