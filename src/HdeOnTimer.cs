/*
 * Deactivates its GameObject timer seconds (0.2 by default) after each time it is enabled.
 */
using System.Collections;
using UnityEngine;

public class HdeOnTimer : MonoBehaviour
{
    private void OnEnable()
    {
        if (isActiveAndEnabled)
            StartCoroutine(this.Hide());
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(this.timer);
        base.gameObject.SetActive(false);
        yield break;
    }

    public float timer = 0.2f;
}
