/*
 * Snaps an object onto the first surface within 10 units behind it, backs it off by Delta along
 * the ray and turns it to face out of that surface.
 */
using UnityEngine;

public class DecalPlacer : MonoBehaviour {

	public float Delta = 0.005f;

	[ContextMenu("Place")]
	public void Place ()
	{
		RaycastHit hit;
		if (Physics.Raycast (transform.position, GetDirection (), out hit, 10))
		{
			transform.position = hit.point - GetDirection () * Delta;
			// Aiming at the hit point plus the normal makes forward equal the surface normal, so
			// -forward again points into the surface for the next Place.
			transform.LookAt (hit.normal + hit.point, GetUp ());
		}
	}

	public Vector3 GetDirection ()
	{
		return -transform.forward; 
	}

	public Vector3 GetUp ()
	{
		return transform.up;
	}
}
