/*
 * Resizes its RectTransform to size times the number of active direct children, on enable or from
 * the UpdateNow menu item.
 */
using UnityEngine;

public class UpdatePanelSize : MonoBehaviour 
{
	public Vector2 size;

	RectTransform rect;

	[ContextMenu("UpdateNow")]
	void OnEnable ()
	{
		rect = GetComponent<RectTransform>();

		SetTransform();
	}

	public void SetTransform ()
	{
		if (rect == null)
			return;

		int count = 0;

		foreach (Transform t in transform)
		{
			if (t.gameObject.activeSelf)
				count++;
		}

		// For example, size (0, 80) with three active children gives a sizeDelta of (0, 240).
		rect.sizeDelta = size * count;
	}
}
