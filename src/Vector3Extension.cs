/*
 * Sums the squared lengths of the segments between consecutive points, not the square of the total
 * length.
 */
using UnityEngine;

public static class Vector3Extension
{
	public static float sqrMagnitude (this Vector3[] corners)
	{
		float mag = 0;

		// Fewer than two points give 0 because the loop never runs; (0,0,0), (1,0,0), (1,2,0)
		// gives 1 + 4 = 5.
		for (int i = 0; i < corners.Length - 1; i++)
		{			
			mag += Vector3.SqrMagnitude(corners[i + 1] - corners[i]);
		}

		return mag;
	}
}
