/*
 * Animates a door between open and closed by moving a shared progress value, time, between 0 and 1
 * across the listed moving and rotating parts, while keeping a NavMeshObstacle, an optional
 * OcclusionPortal, the button materials and looping audio in step. Init, deferred by the base
 * class until loading ends, snaps everything to the serialized state. Interact then toggles State
 * and starts IEOpen or IEClose, first stopping any that is running. Locking disables interaction,
 * forces an open door shut and turns on obstacle carving. An optional CallDelay makes the first
 * opening wait and show the Wait material before moving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;
using UnityEngine;


    public class InteractionTarget_Door : InteractionTarget
    {
        enum _State
        {
            Open,
            Close
        }

        /// <summary>
        /// Serialized starting state; at runtime it switches as soon as Open or Close is called,
        /// before the animation ends.
        /// </summary>
        [SerializeField]
        _State State = _State.Close;

        [SerializeField]
        bool _isLocked = false;
        /// <summary>
        /// Goes through OnLockedChange on every set, so use this or Lock/Unlock rather than the
        /// field to keep buttons, obstacle and interactability in sync.
        /// </summary>
        public bool isLocked
        {
            get { return _isLocked; }
            set
            {
                _isLocked = value;
                OnLockedChange();
            }
        }
        /// <summary>
        /// Seconds to wait before the first opening; IEOpen counts it down to zero and leaves it
        /// there, so later openings start at once.
        /// </summary>
        public float CallDelay;

        public float speed = 1.0f;

        public MeshRenderer[] Buttons;
        public Material Locked,
                        Unlocked,
                        Wait;

        public AudioClip MoveSound,
                         StopSound;
        AudioSource Source;

        NavMeshObstacle Obstacle;
        OcclusionPortal Portal;

        public Transform[] MovingObjects;
        /// <summary>
        /// Local positions indexed in parallel with MovingObjects; both arrays must be at least as
        /// long as MovingObjects.
        /// </summary>
        public Vector3[] MovingObjectsClosed,
          MovingObjectsOpen;

        public Transform[] RotatingObjects;
        /// <summary>
        /// Local Euler angles parallel to RotatingObjects; the open angles are multiplied by the
        /// per-part RotationDirection sign before use.
        /// </summary>
        public Vector3[] RotatingObjectsClosed,
          RotatingObjectsOpen;

        /// <summary>
        /// Holds +1 or -1 per rotating part, recalculated from the camera position whenever the
        /// door snaps or starts opening; closing reuses the last values so each part returns along
        /// the same arc.
        /// </summary>
        int[] RotationDirection;

        /// <summary>
        /// Animation progress: 0 is fully closed and 1 fully open. It survives StopAllCoroutines,
        /// so reversing midway continues from the current pose instead of jumping.
        /// </summary>
        float time;

        void OnLockedChange()
        {
            // Assigning false here makes the base setter clear this door from the interaction
            // manager.
            Interactable = !_isLocked;
            // Only an open door is forced shut; unlocking never opens it.
            if (State == _State.Open && _isLocked)
            {
                StopAllCoroutines();
                Close();
            }
            SetButtonsMaterial(_isLocked ? Locked : Unlocked);

            if (Obstacle != null)
                Obstacle.carving = _isLocked;
        }

        void SetButtonsMaterial(Material material)
        {
            // Stops at the first null button, or at once if material is null, leaving that button
            // and any later ones unchanged.
            for (int i = 0; i < Buttons.Length; i++)
            {
                if (Buttons == null || Buttons[i] == null || material == null)
                    return;
                Buttons[i].sharedMaterial = material;
            }
        }

        protected override void Init()
        {
            // A missing obstacle is created centred on the door with a 3 by 0.5 by 3 box.
            Obstacle = GetComponent<NavMeshObstacle>();
            if (Obstacle == null)
            {
                Obstacle = gameObject.AddComponent<NavMeshObstacle>();
                Obstacle.center = Vector3.zero;
                Obstacle.size = new Vector3(3, 0.5f, 3);
            }

            Portal = GetComponent<OcclusionPortal>();
            if (Portal == null)
            {
                Debug.LogWarning("no portal", gameObject);
            }

            // Routes the door's audio to the first loaded mixer group named Effects; if none is
            // found, Find returns null and the source plays without a mixer group.
            List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
            groups.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());

            Source = gameObject.AddComponent<AudioSource>();
            Source.outputAudioMixerGroup = groups.Find(query => query.name == "Effects");

            Interactable = !_isLocked;
            SetButtonsMaterial(_isLocked ? Locked : Unlocked);
            if (Portal != null)
                Portal.open = State == _State.Open;
            if (Obstacle != null)
                Obstacle.carving = _isLocked;
            // Starts progress at the end matching the serialized state, so the first toggle
            // animates the full range.
            time = State == _State.Open ? 1 : 0;
            SetObjectsTransforms();
        }

        int GetRotationDirection(Transform door)
        {
            // Assumes the part has a MeshRenderer on itself or a child.
            Vector3 doorcenter = door.GetComponentInChildren<MeshRenderer>().bounds.center;
            Vector3 cameraToDoor = Vector3.Normalize(doorcenter - Camera.main.transform.position);
            // Mathf.Sign returns 1 for zero, so the result is always 1 or -1. For example, open
            // angles (0, 90, 0) with a result of -1 become (0, -90, 0), mirroring the swing
            // depending on which side of the door's up axis the camera looks from.
            return (int)Mathf.Sign(Vector3.Dot(cameraToDoor, transform.up));
        }

        /// <summary>
        /// Snaps every part to the end pose for State with no interpolation, then enables the
        /// obstacle only when the door is closed.
        /// </summary>
        void SetObjectsTransforms()
        {
            for (int i = 0; i < MovingObjects.Length; i++)
            {
                if (MovingObjects[i] != null)
                    MovingObjects[i].localPosition = State == _State.Open ? MovingObjectsOpen[i] : MovingObjectsClosed[i];
            }

            RotationDirection = new int[RotatingObjects.Length];
            if (RotationDirection.Length > 0)
            {
                for (int i = 0; i < RotatingObjects.Length; i++)
                {
                    RotationDirection[i] = GetRotationDirection(RotatingObjects[i]);
                }
            }

            for (int i = 0; i < RotatingObjects.Length; i++)
            {
                if (RotatingObjects[i] != null)
                    RotatingObjects[i].localRotation = State == _State.Open ? Quaternion.Euler(RotationDirection[i] * RotatingObjectsOpen[i]) : Quaternion.Euler(RotatingObjectsClosed[i]);
            }

            // Relies on Init having set Obstacle, which it creates there if absent.
            Obstacle.enabled = State == _State.Close;
        }

        public override void isPlayer()
        {
            UpdateTarget();
        }

        public override void NotPlayer(Collider other)
        {

        }

        public override void Interact(bool byscript = false)
        {
            // Script calls bypass the lock, so a locked door can still be opened or closed by
            // script.
            if (isLocked && !byscript)
                return;
            // Invokes onInteract; byscript is not passed on.
            base.Interact();
            // Cancels a running open or close coroutine, including a pending CallDelay wait,
            // before reversing.
            StopAllCoroutines();
            if (State == _State.Open)
                Close();
            else
                Open();
            // Script-driven toggles leave the prompt alone; player toggles refresh it so the label
            // flips between Open and Close.
            if (!byscript)
                UpdateTarget();
        }

        void Open()
        {
            if (State == _State.Open)
                return;

            // State changes before the coroutine starts, so a second Interact during the motion
            // reverses it.
            State = _State.Open;
            // The portal opens at the start so the space beyond is rendered while the door moves.
            if (Portal != null)
                Portal.open = true;
            PlaySound(MoveSound, true);
            // On an inactive object no coroutine runs: State and portal change, but the parts stay
            // where they are until the next snap.
            if (isActiveAndEnabled)
                StartCoroutine(IEOpen());
        }

        IEnumerator IEOpen()
        {
            if (CallDelay > Mathf.Epsilon)
            {
                // Making the door non-interactable during the wait also clears it from the
                // interaction manager through the base setter.
                Interactable = false;
                ScriptEditor.GetInstance().NextStep();
                SetButtonsMaterial(Wait);
                while (CallDelay > 0)
                {
                    CallDelay -= Time.deltaTime;
                    yield return null;
                }
                CallDelay = 0;
                Interactable = true;
                SetButtonsMaterial(Unlocked);
            }

            // Directions are taken from the camera position at the moment opening begins.
            RotationDirection = new int[RotatingObjects.Length];

            if (RotationDirection.Length > 0)
            {
                for (int i = 0; i < RotatingObjects.Length; i++)
                {
                    RotationDirection[i] = GetRotationDirection(RotatingObjects[i]);
                }
            }

            // Progress grows by deltaTime * speed each frame; with speed 1 a full opening takes
            // about one second, with speed 2 about half a second.
            while (time < 1)
            {
                for (int i = 0; i < MovingObjects.Length; i++)
                {
                    MovingObjects[i].localPosition = Vector3.Lerp(MovingObjectsClosed[i], MovingObjectsOpen[i], time);
                }

                for (int i = 0; i < RotatingObjects.Length; i++)
                {
                    RotatingObjects[i].localRotation = Quaternion.Lerp(Quaternion.Euler(RotatingObjectsClosed[i]), Quaternion.Euler(RotationDirection[i] * RotatingObjectsOpen[i]), time);
                }

                time += Time.deltaTime * speed;
                yield return null;
            }
            // time may have passed 1 on the last step, so the parts are snapped and time is
            // clamped to exactly 1.
            SetObjectsTransforms();
            time = 1;
            // Waits one frame before swapping the looping move sound for the one-shot stop sound.
            yield return null;
            PlaySound(StopSound, false);
            Obstacle.enabled = false;
        }

        void Close()
        {
            if (State == _State.Close)
                return;

            State = _State.Close;
            PlaySound(MoveSound, true);
            if (isActiveAndEnabled)
                StartCoroutine(IEClose());
        }

        IEnumerator IEClose()
        {
            // The obstacle is enabled before the door starts closing, so navigation is blocked for
            // the whole motion.
            Obstacle.enabled = true;
            while (time > 0)
            {
                for (int i = 0; i < MovingObjects.Length; i++)
                {
                    MovingObjects[i].localPosition = Vector3.Lerp(MovingObjectsClosed[i], MovingObjectsOpen[i], time);
                }

                for (int i = 0; i < RotatingObjects.Length; i++)
                {
                    RotatingObjects[i].localRotation = Quaternion.Lerp(Quaternion.Euler(RotatingObjectsClosed[i]), Quaternion.Euler(RotationDirection[i] * RotatingObjectsOpen[i]), time);
                }

                time -= Time.deltaTime * speed;
                yield return null;
            }
            SetObjectsTransforms();
            time = 0;
            yield return null;
            PlaySound(StopSound, false);
            // The portal closes only once the door is fully shut, so the view through it stays
            // visible while closing.
            if (Portal != null)
                Portal.open = false;
        }

        void UpdateTarget()
        {
            InteractionManager.GetInstance().ClearTarget(this);
            // The label is Close when open, Call while a CallDelay is pending, and otherwise Open;
            // a locked door is only cleared and gets no prompt.
            if (!isLocked)
                InteractionManager.GetInstance().SetTarget(this, TimeToFill, State == _State.Open ? "Close" : CallDelay > Mathf.Epsilon ? "Call" : "Open", true);
        }

        public override void Drop()
        {
        }

        public void Lock()
        {
            isLocked = true;
        }

        public void Unlock()
        {
            isLocked = false;
        }

        void PlaySound(AudioClip clip, bool loop)
        {
            // Stopping first lets the next clip replace a looping move sound immediately.
            Source.Stop();
            Source.clip = clip;
            Source.loop = loop;
            Source.Play();
        }
    }
