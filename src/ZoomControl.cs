/*
 * Animates a scope zoom on a gun camera, wired to the scope signal in Awake. Zooming in moves the
 * gun camera to the weapon's sight pivot and divides both cameras' fields of view by the sight's
 * zoom factor over a fixed time. It also lowers the character's speed and stops hand bobbing.
 * Zooming out runs the reverse and restores the cached values. Each toggle stops any running
 * transition first, and the cached speed and fields of view carry state from one coroutine to the
 * next.
 */
using UnityEngine;
using System.Collections;

public class ZoomControl : Singleton<ZoomControl>, IDestroyable
{
    /// <summary>
    /// Transition length in seconds; speed is the character speed applied while zoomed.
    /// </summary>
    const float timetofill = .3f;
    const float speed = 1;
    const float deltascale = .3f;
    public Camera GunCamera;
    private Weapon _CurrentWeapon;
    public Weapon CurrentWeapon
    {
        get { return _CurrentWeapon; }
        set
        {
            _CurrentWeapon = value;

            // Hides the zoom button for melee and projectile weapons, matching the early return in
            // ZoomIn; the setter reads value, so it must not be null.
            ZoomButton.SetActive(value.WeaponClass != Weapon.WeaponClassType.Melee && value.WeaponClass != Weapon.WeaponClassType.Projectile);
        }
    }

    public GameObject ZoomButton;
    public HandBobbing Bobber;
    float CharacterMaxSpeedChche;
    float CameraMainFOVCahce;
    float CameraGunFOVCache;
    Vector3 TargetPosition;
    Quaternion TargetRotation;


    bool Zoomed;
    /// <summary>
    /// Set by zoom in and cleared when a zoom out ends, so a zoom in that interrupts a zoom out
    /// keeps the cached FOVs instead of caching the partly narrowed ones.
    /// </summary>
    bool Narrowed;
    Transform SightDot;
    GameObject CameraTarget;

    void Awake()
    {
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.G_Weapon_UseScope, ZoomToggle);
    }

    public void ZoomToggle()
    {
        if (Zoomed)
        {
            ZoomOut();
        }
        else
        {
            ZoomIn();
        }
    }

    [ContextMenu("ZoomIn")]
    public void ZoomIn()
    {
        if (!isActiveAndEnabled)
            return;

        // Refused while reloading or already zoomed, so a repeated ZoomIn does not restart the
        // animation.
        if (Zoomed || CurrentWeapon.Reloading)
        {
            return;
        }

        if (CurrentWeapon.WeaponClass == Weapon.WeaponClassType.Melee || CurrentWeapon.WeaponClass == Weapon.WeaponClassType.Projectile)
        {
            return;
        }

        Singleton<CharacterMoveAndLook>.GetInstance().showsight = false;

        // A toggle partway through a transition cancels it; the new coroutine interpolates from
        // its fixed start values, not from where the cancelled one stopped.
        if (isActiveAndEnabled)
            StopAllCoroutines();

        if (isActiveAndEnabled)
            StartCoroutine(ZommInIE());
    }

    [ContextMenu("ZoomOut")]
    public void ZoomOut()
    {
        if (!isActiveAndEnabled)
            return;

        if (!Zoomed)
            return;

        Singleton<CharacterMoveAndLook>.GetInstance().showsight = true;

        if (isActiveAndEnabled)
            StopAllCoroutines();

        if (isActiveAndEnabled)
            StartCoroutine(ZommOutIE());
    }

    IEnumerator ZommInIE()
    {
        // Set at the start, not the end, so ZoomToggle treats the camera as zoomed during the
        // transition.
        Zoomed = true;

        // The speed cache is overwritten on every zoom in (zoom out restores it at once); the FOV
        // caches only while the cameras are at their own FOV, not during a zoom out's transition.
        CharacterMaxSpeedChche = Singleton<CharacterMoveAndLook>.GetInstance().Speed;
        if (!Narrowed)
        {
            CameraMainFOVCahce = Camera.main.fieldOfView;
            CameraGunFOVCache = GunCamera.fieldOfView;
        }
        Narrowed = true;

        Singleton<CharacterMoveAndLook>.GetInstance().Speed = speed;
        Bobber.Booby = false;

        float t = 0;

        // The factor divides the cached fields of view, e.g. a 60° main FOV with factor 2 ends at
        // 30°.
        float ZoomLevel = GetSightZoomLevel(CurrentWeapon);

        GetDot();

        // t advances by Time.deltaTime, so the transition pauses when the time scale is zero. The
        // last frame drawn inside the loop is short of the target, so the assignments after it set
        // the exact end state.
        while (t < timetofill)
        {
            GunCamera.transform.localPosition = Vector3.Lerp(Vector3.zero, TargetPosition, t / timetofill);
            GunCamera.transform.localRotation = Quaternion.Lerp(Quaternion.Euler(Vector3.zero), TargetRotation, t / timetofill);
            Camera.main.fieldOfView = Mathf.Lerp(CameraMainFOVCahce, CameraMainFOVCahce / ZoomLevel, t / timetofill);
            GunCamera.fieldOfView = Mathf.Lerp(CameraGunFOVCache, CameraGunFOVCache / ZoomLevel, t / timetofill);

            t += Time.deltaTime;
            yield return null;
        }

        GunCamera.transform.localPosition = TargetPosition;
        GunCamera.transform.localRotation = TargetRotation;
        Camera.main.fieldOfView = CameraMainFOVCahce / ZoomLevel;
        GunCamera.fieldOfView = CameraGunFOVCache / ZoomLevel;
    }

    IEnumerator ZommOutIE()
    {
        Zoomed = false;

        // Speed and bobbing are restored at the start of zoom out, not after the animation.
        Singleton<CharacterMoveAndLook>.GetInstance().Speed = CharacterMaxSpeedChche;
        Bobber.Booby = true;

        float t = 0;

        float ZoomLevel = GetSightZoomLevel(CurrentWeapon);

        GetDot();

        while (t < timetofill)
        {
            GunCamera.transform.localPosition = Vector3.Lerp(TargetPosition, Vector3.zero, t / timetofill);
            GunCamera.transform.localRotation = Quaternion.Lerp(TargetRotation, Quaternion.Euler(Vector3.zero), t / timetofill);
            Camera.main.fieldOfView = Mathf.Lerp(CameraMainFOVCahce / ZoomLevel, CameraMainFOVCahce, t / timetofill);
            GunCamera.fieldOfView = Mathf.Lerp(CameraGunFOVCache / ZoomLevel, CameraGunFOVCache, t / timetofill);

            t += Time.deltaTime;
            yield return null;
        }

        GunCamera.transform.localPosition = Vector3.zero;
        GunCamera.transform.localRotation = Quaternion.Euler(Vector3.zero);
        Camera.main.fieldOfView = CameraMainFOVCahce;
        GunCamera.fieldOfView = CameraGunFOVCache;
        Narrowed = false;
    }



    /// <summary>
    /// Finds the sight pivot and turns its pose into targets in the gun camera's parent space. A
    /// temporary object placed at the pivot keeps its world pose when reparented, so its new local
    /// position and rotation are the targets. With no sight type and no sights, SightDot keeps its
    /// previous value.
    /// </summary>
    void GetDot()
    {
        switch (CurrentWeapon.CurrentSight.Type)
        {
            case Weapon.SightType.none:
                if (CurrentWeapon.Sights.Count > 0)
                {
                    SightDot = CurrentWeapon.Sights[0].ZoomPivot;
                }
                else
                {
                    Debug.LogWarning("No sight", CurrentWeapon.gameObject);
                }
                break;
            default:
                SightDot = CurrentWeapon.CurrentSight.ZoomPivot;
                break;
        }

        CameraTarget = new GameObject("CameraTarget");
        CameraTarget.transform.parent = SightDot;
        CameraTarget.transform.localPosition = Vector3.zero;
        CameraTarget.transform.localScale = Vector3.one;
        CameraTarget.transform.localRotation = Quaternion.Euler(Vector3.zero);
        CameraTarget.transform.parent = GunCamera.transform.parent;
        TargetPosition = CameraTarget.transform.localPosition;
        TargetRotation = CameraTarget.transform.localRotation;
        Destroy(CameraTarget);
    }

    /// <summary>
    /// Returns the first transform in the weapon's hierarchy, root included, whose name contains
    /// the text, or null.
    /// </summary>
    Transform FindChild(string objectname)
    {
        var all = CurrentWeapon.GetComponentsInChildren<Transform>();

        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].name.Contains(objectname))
            {
                return all[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the factor that divides the fields of view, with 1 for any type not listed. An
    /// optical first sight also turns showsight back on as a side effect of this call.
    /// </summary>
    float GetSightZoomLevel(Weapon weapon)
    {
        switch (weapon.CurrentSight.Type)
        {
            case Weapon.SightType.cp70301:
                return 1f;
            case Weapon.SightType.pdp2st:
                return 2f;
            case Weapon.SightType.acog:
                return 2f;
            case Weapon.SightType.none:
                // With no sight type, the first listed sight decides; a weapon with no sights
                // gets no zoom.
                switch (weapon.Sights.Count > 0 ? weapon.Sights[0].Type : Weapon.SightType.none)
                {
                    case Weapon.SightType.iron:
                        return 1f;
                    case Weapon.SightType.optical:
                        Singleton<CharacterMoveAndLook>.GetInstance().showsight = true;
                        return 5f;
                    default:
                        return 1f;
                }
        }

        return 1f;
    }
}
