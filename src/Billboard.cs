/*
 * Waits for gameplay loading, then turns about the vertical axis to face the main camera while
 * visible. Near the camera it unfolds from a flat, widened shape to its base scale, and past
 * FadeoutDistance it folds back, with fadeouttime as the 0-to-1 progress driving scale and the
 * _Alpha value. It can remove itself outside arena levels and tint green or red from a parent
 * InteractionTarget.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

    private const int speed = 8;
    private Transform CameraTransform;
    private Transform thisTransform;
    public bool InEndlessOnly = true;
    public bool Fadeout = true;
    public float FadeoutDistance = 10;
    public bool isInteractionTarget = true;

    private float fadeouttime = 0;

    private InteractionTarget target;

    bool isEndless;
    bool Loaded;
    bool isVivsible;

    Material CurrentMaterial;

    private float Distance;

    Vector3 ZeroScale;
    Vector3 BaseScale;

    System.Collections.IEnumerator Start()
    {
        while (!Singleton<LoadGameplayComponent>.GetInstance().isLoaded)
            yield return null;
        Loaded = true;
        CameraTransform = CameraTransform ?? Camera.main.transform;
        thisTransform = thisTransform ?? transform;
        isEndless = Singleton<Levels_Manager>.GetInstance().currentLevel.isArena;
        BaseScale = transform.localScale;
        // Starts folded: zero height and 1.5 times the width, matching fadeouttime 0.
        ZeroScale = new Vector3(BaseScale.x * 1.5f, 0, BaseScale.z);
        GetMaterial();
        CurrentMaterial.SetFloat("_Alpha", 1);
        transform.localScale = ZeroScale;

        if (isInteractionTarget)
        {
            target = gameObject.GetComponentInParent<InteractionTarget>();
            target.onInteractableChanged += UpdateTarget;
            UpdateTarget();
        }
    }

    void OnDestroy()
    {
        if (target != null)
            target.onInteractableChanged -= UpdateTarget;
    }

    void UpdateTarget()
    {
        CurrentMaterial.SetColor("_Color", target.Interactable ? Color.green : Color.red);
    }

    private void GetMaterial()
    {
        // Renderer.material gives this object its own material instance, so colour and alpha
        // changes stay local.
        CurrentMaterial = GetComponent<MeshRenderer>().material;
    }


    void OnBecameVisible()
    {
        isVivsible = true;
    }


    void OnBecameInvisible()
    {
        isVivsible = false;
    }


    void Update()
    {
        if (!Loaded || !isVivsible) return;
        if (InEndlessOnly && (!isEndless))
        {
            Destroy(gameObject);
            return;
        }
        if (Fadeout)
        {
            // Squared distance over squared range, so 0.99 is about 99.5% of FadeoutDistance; with
            // range 10, a camera 5 units away gives 0.25.
            Distance = Mathf.Clamp(Vector3.SqrMagnitude(CameraTransform.position - thisTransform.position) / (FadeoutDistance * FadeoutDistance), 0, 1);
            if (Distance >= 0.99f)
            {
                if (fadeouttime > Mathf.Epsilon)
                {
                    Mathf.Clamp(fadeouttime -= Time.deltaTime * speed, 0, 1);
                    // fadeouttime 0.25 gives height 0.25, width 1.125 and alpha 0.5; width reaches
                    // 1 at one third and alpha 0 at one half.
                    transform.localScale = Vector3.Scale(BaseScale, Vector3.up * Mathf.Lerp(0, 1, fadeouttime) + Vector3.right * Mathf.Clamp(Mathf.Lerp(1.5f, 0, fadeouttime), 1, 1.5f) + Vector3.forward);
                    CurrentMaterial.SetFloat("_Alpha", Mathf.Clamp(Mathf.Lerp(1f, -1f, fadeouttime), 0, 1));
                }
                else
                {
                    // Fully folded and far away: this returns before the rotation step.
                    return;
                }
            }
            else
            {
                if (fadeouttime < 0.99f)
                {
                    Mathf.Clamp(fadeouttime += Time.deltaTime * speed, 0, 1);
                    transform.localScale = Vector3.Scale(BaseScale, Vector3.up * Mathf.Lerp(0, 1, fadeouttime) + Vector3.right * Mathf.Clamp(Mathf.Lerp(1.5f, 0, fadeouttime), 1, 1.5f) + Vector3.forward);
                    CurrentMaterial.SetFloat("_Alpha", Mathf.Clamp(Mathf.Lerp(1f, -1f, fadeouttime), 0, 1));
                }
            }
        }
        // Only the yaw of the look rotation is kept, so the sign stays upright.
        transform.rotation = Quaternion.Euler(Vector3.Scale(Quaternion.LookRotation(CameraTransform.position - thisTransform.position).eulerAngles, Vector3.up));
    }
}
