/*
 * Drives a radar marker. Once gameplay loading finishes, it caches the camera, the player and its
 * own material. Each LateUpdate then fades the marker by camera distance and sets it to the
 * player's local rotation tipped 90 degrees about x. Init is started on enable; disabling stops it
 * and clears Loaded, so LateUpdate does nothing until a later enable completes loading again.
 * Markers flagged InEndlessOnly destroy themselves outside arena levels. NewGameContinue shows
 * NewGame and hides Continue whenever it is enabled.
 */
using System;
using System.Collections;
using UnityEngine;

public class RadarMark : MonoBehaviour
{
    private void OnEnable()
    {
        if (this.isActiveAndEnabled)
            base.StartCoroutine(this.Init());
    }

    private void OnDisable()
    {
        base.StopAllCoroutines();
        this.Loaded = false;
    }

    public void GetMaterial()
    {
        // Reading .material gives this renderer its own material instance, so the alpha set later
        // affects only this marker. The instance is cached after the first call.
        this.CurrentMaterial = (this.CurrentMaterial ?? base.GetComponent<MeshRenderer>().material);
    }

    private IEnumerator Init()
    {
        // Waits frame by frame while a loader instance exists and reports that it is not yet
        // loaded.
        while (LoadGameplayComponent.GetInstance() != null && !LoadGameplayComponent.GetInstance().isLoaded)
        {
            yield return null;
        }
        this.Loaded = true;
        this.CameraTransform = LoadGameplayComponent.GetInstance().MainCamera.transform;
        this.thisTransform = base.transform;
        this.Player = LoadGameplayComponent.GetInstance().PlayerTransform;
        this.GetMaterial();
        this.isEndless = Levels_Manager.GetInstance().currentLevel.isArena;
        yield break;
    }

    private void LateUpdate()
    {
        if (!this.Loaded)
        {
            return;
        }
        if (this.InEndlessOnly && !this.isEndless)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        if (this.Fadeout && this.CameraTransform && this.thisTransform && this.CurrentMaterial)
        {
            // Squared distance over squared FadeoutDistance avoids a square root. Clamped to the
            // range 0 to 1, it reaches 1 at FadeoutDistance, which is 13.4 units by default.
            this.Distance = Mathf.Clamp(Vector3.SqrMagnitude(this.CameraTransform.position - this.thisTransform.position) / (this.FadeoutDistance * this.FadeoutDistance), 0f, 1f);
            if (this.Distance > 0.99f)
            {
                this.CurrentMaterial.SetFloat("_Alpha", 0f);
                return;
            }
            // The tenth power keeps the marker nearly opaque until near the edge. At half the fade
            // distance the ratio is 0.25, giving alpha about 0.999999, and at a ratio of 0.9 alpha
            // is about 0.65.
            this.Distance = this.Distance * this.Distance * this.Distance * this.Distance * this.Distance * this.Distance * this.Distance * this.Distance * this.Distance * this.Distance;
            this.CurrentMaterial.SetFloat("_Alpha", 1f - this.Distance);
        }
        if (this.Rotate && this.Player)
        {
            base.transform.rotation = this.Player.localRotation;
            base.transform.Rotate(this.angle);
        }
    }

    public bool Fadeout = true;

    public bool Rotate = true;

    public float FadeoutDistance = 13.4f;

    private Vector3 angle = new Vector3(90f, 0f, 0f);

    private Transform Player;

    private Transform CameraTransform;

    private Transform thisTransform;

    private Material CurrentMaterial;

    private float Distance;

    public bool InEndlessOnly;

    private bool isEndless;

    private bool Loaded;

    private bool isVivsible;
}

public class NewGameContinue : MonoBehaviour
{
    public GameObject NewGame;
    public GameObject Continue;

    private void OnEnable()
    {
        this.NewGame.SetActive(true);
        this.Continue.SetActive(false);
    }
}
