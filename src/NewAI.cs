/*
 * Runs registered AI units through a per-frame state machine driven from one Update loop. NewAI
 * keeps a slot list of units with slot 0 held for the human, plus an enemy list and a target list.
 * It can also steer idle or walking enemies toward a shared beacon, or send every enemy after the
 * main camera. Each AIUnit holds one per-frame action, a list of detector callbacks and a one-shot
 * decision. Update runs the action, then every detector, then the decision, and clears the
 * decision afterwards. Idle, walk, chase, attack, hit, eat, crawl and death states each set their
 * own detectors, animation and usually a timer, and they mostly reach the next state by assigning
 * a decision.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Scene-wide registry; its Update drives every registered unit each frame.
/// </summary>
public class NewAI : Singleton<NewAI>
{
    /// <summary>
    /// Enemy units that react to beacons and arena calls; entries whose GameObject was destroyed
    /// are pruned on the next RegisterEnemyUnit.
    /// </summary>
    public List<AIUnit> AIEnemies = new List<AIUnit>();
    /// <summary>
    /// Units that enemy detectors look for; TargetDetector tests one of them per frame by index.
    /// </summary>
    public List<AIUnit> AITargets = new List<AIUnit>();
    /// <summary>
    /// Slot list indexed by the value the Register methods return: slot 0 belongs to the human, and
    /// a slot whose unit has a null go is free for reuse.
    /// </summary>
    public List<AIUnit> AIUnits = new List<AIUnit>();
    /// <summary>
    /// Single shared beacon object, created on the first AddBeacon call and moved on later calls.
    /// </summary>
    private GameObject Beacon;
    private NavMeshPath nmpath;

    public int RegisterEnemyUnit(GameObject unit)
    {
        // A null placeholder keeps slot 0 reserved for RegisterHuman, so enemy indices start at 1.
        if (AIUnits.Count <= 0)
        {
            AIUnits.Add(null);
        }

        // Unity's == treats a destroyed GameObject as null, so this drops enemies whose object was
        // destroyed without RemoveEnemyUnit.
        AIEnemies.RemoveAll(query => query.go == null);

        // Looks for a freed slot. RemoveEnemyUnit leaves an AIUnit with go null, and so does a
        // constructor that rejected the unit. The test i > 0 keeps slot 0 out of reuse, and -1
        // (nothing found) falls through to appending.
        var i = AIUnits.FindLastIndex(query => query != null && query.go == null);
        if (i > 0)
        {
            AIUnits[i] = new AIUnit(unit, unit.GetComponent<Animator>(), unit.GetComponent<NavMeshAgent>(),
                unit.GetComponent<AI_Agent>(), unit.GetComponent<AudioPlayer>());
            // go stays null when the constructor rejected a missing component, so such a unit is
            // not added to the enemy list and its slot stays free.
            if (AIUnits[i].go != null) AIEnemies.Add(AIUnits[i]);
            return i;
        }

        AIUnits.Add(new AIUnit(unit, unit.GetComponent<Animator>(), unit.GetComponent<NavMeshAgent>(),
            unit.GetComponent<AI_Agent>(), unit.GetComponent<AudioPlayer>()));
        if (AIUnits[AIUnits.Count - 1].go != null) AIEnemies.Add(AIUnits[AIUnits.Count - 1]);
        return AIUnits.Count - 1;
    }

    public void RemoveEnemyUnit(GameObject unit)
    {
        // Slot 0 is skipped, so this cannot clear the human; replacing the entry rather than
        // removing it keeps the other units' indices stable.
        var i = AIUnits.FindIndex(query => query != null && query.go == unit);
        if (i > 0) AIUnits[i] = new AIUnit(null);
        AIEnemies.RemoveAll(query => query.go == unit);
    }

    public int RegisterNeutralUnit(GameObject unit)
    {
        if (AIUnits.Count <= 0)
        {
            AIUnits.Add(null);
        }

        // Same slot reuse as RegisterEnemyUnit, but neutral units are added to neither AIEnemies
        // nor AITargets.
        var i = AIUnits.FindLastIndex(query => query != null && query.go == null);
        if (i > 0)
        {
            AIUnits[i] = new AIUnit(unit, unit.GetComponent<Animator>(), unit.GetComponent<NavMeshAgent>(),
                unit.GetComponent<AI_Agent>(), unit.GetComponent<AudioPlayer>());
            return i;
        }

        AIUnits.Add(new AIUnit(unit, unit.GetComponent<Animator>(), unit.GetComponent<NavMeshAgent>(),
            unit.GetComponent<AI_Agent>(), unit.GetComponent<AudioPlayer>()));
        return AIUnits.Count - 1;
    }

    public void RemoveNeutralUnit(GameObject unit)
    {
        // Frees the slot as RemoveEnemyUnit does, then drops any matching entry from AITargets.
        var i = AIUnits.FindIndex(query => query != null && query.go == unit);
        if (i > 0) AIUnits[i] = new AIUnit(null);
        AITargets.RemoveAll(query => query.go == unit);
    }

    public int RegisterHuman(GameObject unit)
    {
        if (AIUnits.Count <= 0)
        {
            AIUnits.Add(null);
        }

        // The one-argument constructor stores only the GameObject, so Update skips this slot and
        // the human serves only as a target for enemy detectors. Each call appends another
        // AITargets entry.
        AIUnits[0] = new AIUnit(unit);
        AITargets.Add(AIUnits[0]);
        return 0;
    }

    public void AddBeacon(Vector3 position, float distance, bool run = false)
    {
        if (Beacon == null)
        {
            Beacon = new GameObject("Beacon");
            Beacon.tag = "Beacon";
        }

        RaycastHit hit;
        Physics.Raycast(position, Vector3.down, out hit, 5);
        Beacon.transform.position = hit.point;

        NavMeshHit navHit;
        // Snaps the drop point to the nearest NavMesh point within 5 units so the path calculation
        // starts on the mesh.
        NavMesh.SamplePosition(hit.point, out navHit, 5, NavMesh.AllAreas);

        // Only active enemies that are idle or walking react; units chasing, attacking, hurt,
        // eating, crawling or dead ignore the beacon.
        for (var i = 0; i < AIEnemies.Count; i++)
            if (AIEnemies[i].agent.gameObject.activeSelf && (AIEnemies[i].State == AIUnitState.Idle || AIEnemies[i].State == AIUnitState.Walk))
            {
                // The path runs from the beacon to the enemy, and each enemy gets a fresh
                // NavMeshPath.
                nmpath = new NavMeshPath();
                NavMesh.CalculatePath(navHit.position, AIEnemies[i].agent.transform.position, NavMesh.AllAreas,
                    nmpath);

                // Enemies with no complete path are ignored. The range test compares the
                // sqrMagnitude extension's value on the path corners with distance squared, so
                // with distance 10 only values below 100 pass.
                if (nmpath.status == NavMeshPathStatus.PathComplete)
                    if (nmpath.corners.sqrMagnitude() < distance * distance)
                    {
                        // run sends the enemy chasing the beacon. AIOff first runs the current
                        // state's exit hook and clears its detectors, so SetChase starts clean.
                        if (run)
                        {
                            AIEnemies[i].aiAgent.CurrentTarget = Beacon;
                            AIEnemies[i].AIOff();
                            AIEnemies[i].SetChase();
                        }
                        else if (nmpath.corners.sqrMagnitude() < distance || Utils.RandomRange(0, 100) > 50)
                        {
                            // Without run, a value below distance itself (below 10 for distance
                            // 10) always walks the enemy to the beacon. Values between 10 and 100
                            // do so only when Utils.RandomRange(0, 100) returns more than 50.
                            AIEnemies[i].AIOff();
                            AIEnemies[i].WanderTo(Beacon.transform.position);
                        }
                    }
            }
    }

    /// <summary>
    /// Units run in slot order; a unit missing any component, or whose object is inactive, is
    /// skipped for the frame.
    /// </summary>
    private void Update()
    {
        for (var i = 0; i < AIUnits.Count; i++)
        {
            if (AIUnits[i] == null || AIUnits[i].go == null || AIUnits[i].anim == null || AIUnits[i].agent == null ||
                AIUnits[i].aiAgent == null || AIUnits[i].go == null || !AIUnits[i].go.activeSelf)
                continue;

            // The state action runs first, so a timer firing here can set a decision that the
            // detectors below may still overwrite.
            if (AIUnits[i].AIAction != null) AIUnits[i].AIAction();

            // Detectors run in list order and each may assign AIDecision. The last assignment
            // wins, so DieDetector, placed at the end of most lists, overrides earlier choices.
            if (AIUnits[i].Detectors.Count > 0)
                for (var j = 0; j < AIUnits[i].Detectors.Count; j++)
                    if (AIUnits[i].Detectors[j] != null)
                        AIUnits[i].Detectors[j]();

            // The decision runs once and is then cleared, so a unit changes state at most once per
            // frame; any decision assigned while it runs is discarded.
            if (AIUnits[i].AIDecision != null)
            {
                AIUnits[i].AIDecision();
                AIUnits[i].AIDecision = null;
            }
        }
    }

    /// <summary>
    /// Sends every enemy after the main camera's object without waiting for detection.
    /// </summary>
    public void Arena()
    {
        for (var i = 0; i < AIEnemies.Count; i++)
        {
            AIEnemies[i].aiAgent.CurrentTarget = Camera.main.gameObject;
            AIEnemies[i].SetChase();
        }
    }

    /// <summary>
    /// Per-unit state machine. The current state is the AIAction delegate run each frame, Detectors
    /// are checks run after it, and AIDecision holds the next Set method. Set methods pick a random
    /// animation, set detectors and usually a timer whose callback assigns the next decision.
    /// </summary>
    [Serializable]
    public class AIUnit
    {
        /// <summary>
        /// The five-argument constructor fills these references; Update skips the unit while any of
        /// go, anim, agent or aiAgent is null.
        /// </summary>
        public Animator anim;
        public AI_Agent aiAgent;
        public NavMeshAgent agent;
        public GameObject go;

        // AudioSource;
        private AudioPlayer audio;
        /// <summary>
        /// The animator controller's clips, filled once in Init and searched by name for lengths.
        /// </summary>
        private List<AnimationClip> AllClips = new List<AnimationClip>();

        //Animations
        private float CurrentAnimationLenght;

        //StateMachine
        public AIUnitState State = AIUnitState.Idle;
        /// <summary>
        /// Enter and exit hooks of the current state; the AIAction setter calls them when the
        /// action's method changes.
        /// </summary>
        private OnStateEnterDelegate OnStateEnter;
        private OnStateExitDelegate OnStateExit;
        private AIActionDelegate CurrentAIAction;
        private AIDecisionDelegate InternalAIDecision;
        /// <summary>
        /// Public so Update can run them; each entry may assign AIDecision.
        /// </summary>
        public List<AIActionDelegate> Detectors = new List<AIActionDelegate>();

        //Hash Animations Idle
        public readonly int[] hashIdleEnemy = {Animator.StringToHash("Base.Idle0"), Animator.StringToHash("Base.Idle1"), Animator.StringToHash("Base.Idle2")};
        /// <summary>
        /// Init fills each length array in the same order as its hash array, because CrossFade uses
        /// one random index for both.
        /// </summary>
        private float[] IdleEnemyLenght;
        private readonly int[] hashIdleNeutral = {Animator.StringToHash("Base.IdleThinking")};
        private float[] IdleNeutralLenght;

        //Hash Animations Walk
        private readonly int[] hashEnemyWalk = {Animator.StringToHash("Base.Walk0"), Animator.StringToHash("Base.Walk1"), Animator.StringToHash("Base.Walk2"), Animator.StringToHash("Base.Walk3")};
        private float[] WalkEnemyLenght;
        private readonly int[] hashNeutralWalk = {Animator.StringToHash("Base.Walk4")};
        private float[] WalkNeutralLenght;

        //Hash Animations Hit
        private readonly int[] hashHit = {Animator.StringToHash("Base.HitL"), Animator.StringToHash("Base.HitR")};
        private float[] HitLenght;

        //Hash Animations Die
        private readonly int[] hashDie = {Animator.StringToHash("Base.Death0"), Animator.StringToHash("Base.Death1"), Animator.StringToHash("Base.Death2")};
        private float[] DeathLenght;

        //Hash Animations Chase
        private readonly int[] hashEnemyRun = {Animator.StringToHash("Base.Run0"), Animator.StringToHash("Base.New_Run_1"), Animator.StringToHash("Base.run_fast")};

        //Hash Animations Attack
        private readonly int[] hashAttack = {Animator.StringToHash("Base.Attack0"), Animator.StringToHash("Base.Attack1"), Animator.StringToHash("Base.Attack2")};
        private float[] AttackLenght;

        //Hash Animations Eat
        private readonly int hashEatIntro = Animator.StringToHash("Base.EatIntro");
        /// <summary>
        /// A zero length means the clip has not been read yet, and Init then looks it up.
        /// </summary>
        private float EatIntroLenght;
        private readonly int hashEat = Animator.StringToHash("Base.Eat");

        //Hash Animations Crawl
        private readonly int hashFallDown = Animator.StringToHash("Base.FallDown");
        /// <summary>
        /// Unlike the other lengths, this is read from the clips again on every Init.
        /// </summary>
        private float FallDownLenght;
        private readonly int hashCrawl = Animator.StringToHash("Base.Crawl");
        private readonly int hashDieCrawl = Animator.StringToHash("Base.DieCrawl");
        private float DieCrawlLenght;

        //Caches
        private Vector3 AttackLookPos;
        private GameObject AttackTarget;
        private AI_Agent AttackTargetAgent;
        private GameObject ChaseTarget;
        private RaycastHit ChaseHit;
        private AI_Agent ChaseTargetAgent;
        private RaycastHit Hit;
        /// <summary>
        /// Reused path buffer for the per-frame path check in ChaseDetector.
        /// </summary>
        private NavMeshPath ChasePath = new NavMeshPath();
        private Vector3 AgentPosition;
        private Vector3 TargetPositon;
        /// <summary>
        /// Last sampled NavMesh point; it keeps its old value when the downward ray misses.
        /// </summary>
        private NavMeshHit SampledTarget;
        /// <summary>
        /// Init sets this to 2; CrawlDetector starts the fall once it equals 1.
        /// </summary>
        public int LegsCount;
        public bool CanShootSecondLeg;
        /// <summary>
        /// Health when the crawl began; any lower health while crawling triggers the crawl death.
        /// </summary>
        private int CrawlHealth;
        private GameObject CrawlTarget;
        private GameObject EatTarget;
        private Vector3 EatLookPos;
        /// <summary>
        /// Health seen by HitDetector on its last run; a drop below it counts as a hit.
        /// </summary>
        private int HitHealthCache;
        /// <summary>
        /// -100 marks the timer as idle; Timer fires only while the value lies between -99 and 0.
        /// </summary>
        private float timer = -100;
        public TimerEvent OnTimerEvent;
        private bool DetectFOV = true;
        private bool DetectHear = true;
        /// <summary>
        /// Index into AITargets of the target tested this frame; it advances after each
        /// TargetDetector run.
        /// </summary>
        private int DetectorPass;
        private float DetectorDistance;
        private Vector3 DetectorForward;
        private Vector3 DetectorOrigin;
        private Vector3 DetectorDirection;
        private RaycastHit DetectorHit;
        private Vector3 DetectorTargetPosition;
        private Vector3 DetectorAgentPosition;
        /// <summary>
        /// Index of the next patrol waypoint.
        /// </summary>
        private int WanderIterator;
        /// <summary>
        /// False after WanderTo, which makes WanderDetector wander randomly even when waypoints
        /// exist.
        /// </summary>
        private bool UseWaypoints = true;
        private Transform WanderTarget;
        private Transform WanderLastTarget;
        private Quaternion WanderBaseRotation;
        private Quaternion WanderLookRotation;
        private bool WanderArrived;
        /// <summary>
        /// Progress from 0 to 1 of the turn toward the waypoint's facing after arrival.
        /// </summary>
        private float WanderT;

        /// <summary>
        /// Checks the required components in turn and, on the first missing one, logs and returns
        /// with go still null. NewAI then treats the unit as a free slot that is not an enemy.
        /// audioplayer may be null, because every use checks it first. On success Init starts the
        /// unit in idle or arena mode.
        /// </summary>
        public AIUnit(GameObject gameobject, Animator animator, NavMeshAgent navmeshagent, AI_Agent aiagent, AudioPlayer audioplayer)
        {
            if (gameobject == null)
            {
                Singleton<Dispather>.GetInstance().Logger.WriteLog(new object[] {"Unit has no object"});
                return;
            }

            if (animator == null)
            {
                Singleton<Dispather>.GetInstance().Logger.WriteLog(new object[] {"Unit has no Animator"});
                return;
            }

            if (navmeshagent == null)
            {
                Singleton<Dispather>.GetInstance().Logger.WriteLog(new object[] {"Unit has no NavMeshAgent"});
                return;
            }

            if (aiagent == null)
            {
                Singleton<Dispather>.GetInstance().Logger.WriteLog(new object[] {"Unit has no AIAgent"});
                return;
            }

            go = gameobject;
            anim = animator;
            agent = navmeshagent;
            aiAgent = aiagent;
            audio = audioplayer;
            Init();
        }

        /// <summary>
        /// Holds only a GameObject; used for the human and for freed slots, both of which Update
        /// skips because they have no components.
        /// </summary>
        public AIUnit(GameObject gameobject)
        {
            go = gameobject;
        }

        /// <summary>
        /// Set by detectors and timer callbacks; NewAI.Update calls it once and clears it.
        /// </summary>
        public AIDecisionDelegate AIDecision
        {
            get => InternalAIDecision;
            set => InternalAIDecision = value;
        }

        private void DetectorAdd(AIActionDelegate detector)
        {
            Detectors.Add(detector);
        }

        private void DetectorsAdd(AIActionDelegate[] detectors)
        {
            Detectors.AddRange(detectors);
        }

        private void DetectorsClear()
        {
            Detectors.Clear();
        }

        /// <summary>
        /// Delegate equality compares target and method, so entries made from this unit's
        /// DieDetector stay and all other detectors are removed.
        /// </summary>
        public void ClearDetectors()
        {
            Detectors.RemoveAll(query => query != DieDetector);
        }

        /// <summary>
        /// The setter fires the old state's exit hook and the new state's enter hook only when the
        /// method changes. It compares Method rather than the delegate, so assigning Timer while a
        /// timer already runs fires neither hook.
        /// </summary>
        public AIActionDelegate AIAction
        {
            get => CurrentAIAction;
            private set
            {
                if (OnStateExit != null && CurrentAIAction != null)
                    if (value == null || CurrentAIAction.Method != value.Method)
                        OnStateExit(CurrentAIAction);

                if (OnStateEnter != null && value != null)
                    if (CurrentAIAction == null || CurrentAIAction.Method != value.Method)
                        OnStateEnter(value);

                CurrentAIAction = value;
            }
        }

        /// <summary>
        /// Order matters: the enter hook is stored before AIAction is assigned and the exit hook
        /// after, so a change calls the previous state's exit and the new state's enter. Example:
        /// from Chase, SetTimer passes Timer, ChaseExit runs for Chase, the empty enter runs for
        /// Timer, then the empty exit replaces ChaseExit.
        /// </summary>
        public void SetNewAIState(OnStateEnterDelegate OnEnterMethod, AIActionDelegate OnUpdateMethod, OnStateExitDelegate OnExitMethod)
        {
            OnStateEnter = OnEnterMethod ?? OnEnterGeneric;
            AIAction = OnUpdateMethod;
            OnStateExit = OnExitMethod ?? OnExitGeneric;
        }

        // This prevents null pointer exception
        public void CrossFade(int hash, float length, string name = "")
        {
            // With an uninitialized animator it returns before storing the length, so
            // CurrentAnimationLenght keeps its previous value.
            if (!anim.isInitialized)
                return;

            if (anim != null)
                anim.CrossFade(hash, 0.1f);

            // The stored length is what SetAttack and SetHit later pass to SetTimer.
            CurrentAnimationLenght = length;
        }

        public void CrossFade(int[] hash, float[] length, string name = "")
        {
            if (!anim.isInitialized)
                return;

            // One index selects both the state hash and its length; for the three attack hashes
            // the range passed is 0 to 2.
            var r = Utils.RandomRange(0, hash.Length - 1);

            if (anim != null)
                anim.CrossFade(hash[r], 0.1f);

            // A null length array, as SetChase passes, leaves CurrentAnimationLenght unchanged.
            if (length != null)
                CurrentAnimationLenght = length[r];
        }

        /// <summary>
        /// Empty hooks stand in when a state supplies none.
        /// </summary>
        private void OnEnterGeneric(AIActionDelegate action)
        {
        }

        private void OnExitGeneric(AIActionDelegate action)
        {
        }

        public delegate void TimerEvent();

        #region Original Methods

        /// <summary>
        /// Calls AttackEnter directly rather than through the enter hook, then arms a timer for the
        /// length CrossFade just stored, so CrossFade must run first. When the timer fires,
        /// AttackExit queues SetAttack again. Attacks therefore repeat with a fresh random
        /// animation until a detector picks another state.
        /// </summary>
        public void SetAttack()
        {
            State = AIUnitState.Attack;

            if (agent.isActiveAndEnabled && agent.isOnNavMesh) agent.Stop();

            CrossFade(hashAttack, AttackLenght, "Attack");
            AttackEnter(null);
            SetTimer(CurrentAnimationLenght, AttackExit);
        }

        private void AttackEnter(AIActionDelegate action)
        {
            DetectorsClear();
            DetectorsAdd(new AIActionDelegate[] {AttackDetector, HitDetector, CrawlDetector, DieDetector});

            if (audio != null) audio.PlayRandomRage();

            // The target is captured once per attack; a target change only takes effect on the
            // next SetAttack.
            AttackTarget = aiAgent.CurrentTarget;

            if (AttackTarget != null) AttackTargetAgent = aiAgent.CurrentTarget.GetComponent<AI_Agent>();
        }

        private void AttackExit()
        {
            AIDecision = SetAttack;
        }

        private void AttackDetector()
        {
            // With no living target this check does nothing and the timer keeps repeating the
            // attack.
            if (AttackTarget != null && AttackTargetAgent != null && AttackTargetAgent.Health > 0)
            {
                // The unit chases again once the target is farther than AttackRange ×
                // AttackRangeTolerance. With range 2 and tolerance 1.5 that means beyond 3 units,
                // or 9 squared.
                if (Vector3.SqrMagnitude(go.transform.position - AttackTarget.transform.position) > aiAgent.AttackRange * aiAgent.AttackRange * aiAgent.AttackRangeTolerance * aiAgent.AttackRangeTolerance)
                    AIDecision = SetChase;

                // The look direction is flattened to the ground plane, and a zero vector is
                // skipped because LookRotation needs a non-zero direction. Slerp by Time.deltaTime
                // turns a fraction of the remaining angle each frame.
                AttackLookPos = AttackTarget.transform.position - go.transform.position;
                AttackLookPos.y = 0;

                if (AttackLookPos != Vector3.zero)
                    go.transform.rotation = Quaternion.Slerp(go.transform.rotation, Quaternion.LookRotation(AttackLookPos), Time.deltaTime);
            }
        }

        /// <summary>
        /// Speed 5 replaces Init's level-based speed while chasing. The enter hook fires only on a
        /// change of method, so calling SetChase while already chasing does not subscribe
        /// SetChaseTarget twice.
        /// </summary>
        public void SetChase()
        {
            State = AIUnitState.Chase;

            if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                agent.Resume();

            agent.speed = 5;

            CrossFade(hashEnemyRun, null, "Run");

            SetNewAIState(ChaseEnter, Chase, ChaseExit);
        }

        private void ChaseEnter(AIActionDelegate action)
        {
            DetectorsClear();
            DetectorsAdd(new AIActionDelegate[] {ChaseDetector, TargetDetector, HitDetector, CrawlDetector, DieDetector});

            if (audio != null) audio.PlayRandomRage();

            // Subscribed here and removed in ChaseExit, so the chase follows target changes only
            // while this state runs.
            aiAgent.OnTargetChanged += SetChaseTarget;
            SetChaseTarget();
        }

        /// <summary>
        /// Re-aims the agent at the target's ground position every frame.
        /// </summary>
        private void Chase()
        {
            UdateAgent();
        }

        private void ChaseExit(AIActionDelegate action)
        {
            aiAgent.OnTargetChanged -= SetChaseTarget;
        }

        /// <summary>
        /// Projects the target down up to 2 units on layer mask 1, then snaps to the NavMesh within
        /// 2 units. If the ray misses, the destination stays as it was.
        /// </summary>
        private void UdateAgent()
        {
            if (ChaseTarget != null && agent.enabled && agent.isOnNavMesh)
                if (Physics.Raycast(ChaseTarget.transform.position, Vector3.down, out Hit, 2f, 1))
                {
                    NavMesh.SamplePosition(Hit.point, out SampledTarget, 2f, NavMesh.AllAreas);
                    agent.SetDestination(SampledTarget.position);
                }
        }

        private void SetChaseTarget()
        {
            ChaseTarget = aiAgent.CurrentTarget;

            if (ChaseTarget != null) ChaseTargetAgent = aiAgent.CurrentTarget.GetComponent<AI_Agent>();

            UdateAgent();
        }

        private void ChaseDetector()
        {
            // && binds tighter than ||. The chase resets when there is no target, or when the
            // target has no living AI_Agent and is not the beacon, which has no AI_Agent. AIOff
            // then Init returns the unit to idle, or to arena mode.
            if (ChaseTarget == null || (ChaseTargetAgent == null || ChaseTargetAgent.Health <= 0) && !ChaseTarget.CompareTag("Beacon"))
            {
                AIOff();
                Init();
                return;
            }

            AgentPosition = go.transform.position;
            TargetPositon = ChaseTarget.transform.position;

            // If the downward ray misses, the path goes to the previous sample.
            if (Physics.Raycast(TargetPositon, Vector3.down, out Hit, 2, 1))
                NavMesh.SamplePosition(Hit.point, out SampledTarget, 2, NavMesh.AllAreas);

            agent.CalculatePath(SampledTarget.position, ChasePath);

            // An unreachable target is dropped and the unit despawned in two cases. One is when
            // the target is more than 45 units away (2025 squared). The other is when it is over 3
            // units higher or lower and Utils.Raycast between points 1 unit above each reports a
            // collider not tagged Enemy.
            if (ChasePath.status != NavMeshPathStatus.PathComplete)
            {
                if (Vector3.SqrMagnitude(AgentPosition - TargetPositon) > 2025)
                {
                    StopChase();
                    return;
                }

                if (Mathf.Abs(AgentPosition.y - TargetPositon.y) > 3
                    && Utils.Raycast(TargetPositon + Vector3.up, AgentPosition + Vector3.up, ref Hit)
                    && !Hit.collider.CompareTag("Enemy"))
                {
                    StopChase();
                    return;
                }
            }

            if (ChaseTargetAgent != null && ChaseTargetAgent.Health <= 0)
            {
                StopChase();
                return;
            }

            // Within AttackRange (compared squared, so range 2 means 4), reaching the beacon
            // resets the unit to idle. Otherwise a 2-unit ray from 1 unit above the unit toward
            // the target must hit a collider tagged neither Untagged nor Enemy. A miss, or a hit
            // on one of those tags, keeps the chase going.
            if (ChaseTarget != null && agent.enabled)
                if (Vector3.SqrMagnitude(AgentPosition - TargetPositon) <= aiAgent.AttackRange * aiAgent.AttackRange)
                {
                    if (ChaseTarget.CompareTag("Beacon"))
                    {
                        AIOff();
                        Init();
                        return;
                    }

                    if (Physics.Raycast(AgentPosition + Vector3.up, TargetPositon - (AgentPosition + Vector3.up),
                        out ChaseHit, 2))
                    {
                        if (ChaseHit.collider.CompareTag("Untagged") || ChaseHit.collider.CompareTag("Enemy"))
                            return;
                    }
                    else
                    {
                        return;
                    }

                    AIDecision = SetAttack;
                }
        }

        /// <summary>
        /// Leaves State as None after AIOff and hands the unit to the respawner; aiAgent must be an
        /// AI_Agent_Enemy, or the cast throws InvalidCastException.
        /// </summary>
        private void StopChase()
        {
            AIOff();
            ChaseTarget = null;
            State = AIUnitState.None;

            Singleton<Dispather>.GetInstance().Respawner.Despawn((AI_Agent_Enemy) aiAgent);
        }

        /// <summary>
        /// Init sets LegsCount to 2, and the value 1 starts the fall. CrawlEnter's list lacks this
        /// detector, so it fires once per crawl.
        /// </summary>
        private void CrawlDetector()
        {
            if (LegsCount == 1)
                AIDecision = SetCrawlIntro;
        }

        /// <summary>
        /// Death ends the crawl on any damage after the fall (health below CrawlHealth) or on
        /// coming within AttackRange of the path end. remainingDistance is read only when the agent
        /// is enabled and on the NavMesh.
        /// </summary>
        private void CrawlDieDetector()
        {
            if (aiAgent.Health < CrawlHealth || agent.enabled && agent.isOnNavMesh && agent.remainingDistance <= aiAgent.AttackRange)
                AIDecision = SetDie;
        }

        private void CrawlEnter(AIActionDelegate action)
        {
            DetectorsClear();
            DetectorsAdd(new AIActionDelegate[] {DieDetector, CrawlDieDetector});
        }

        /// <summary>
        /// Follows the target position directly, without the ground ray and NavMesh sampling the
        /// chase uses.
        /// </summary>
        private void Crawl()
        {
            if (agent.enabled && CrawlTarget != null)
                agent.destination = CrawlTarget.transform.position;
        }

        /// <summary>
        /// SetNull first ends the running state, so its exit hook runs; a chase, for example, drops
        /// its target handler. The crawl detectors are set before the fall animation ends, so death
        /// can still interrupt it.
        /// </summary>
        private void SetCrawlIntro()
        {
            SetNull();
            State = AIUnitState.Crawl;

            if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                agent.Stop();

            CrossFade(hashFallDown, FallDownLenght, "FallDown");
            CrawlEnter(null);
            SetTimer(FallDownLenght, Fall);
        }

        /// <summary>
        /// Timer callback that records health at the moment the crawl starts; the -1 length only
        /// overwrites CurrentAnimationLenght.
        /// </summary>
        private void Fall()
        {
            CanShootSecondLeg = true;
            CrawlHealth = aiAgent.Health;
            CrossFade(hashCrawl, -1, "Crawl");
            AIDecision = SetCrawl;
        }

        /// <summary>
        /// Crawls at speed 0.5 toward the current target; the detectors stay those CrawlEnter set,
        /// because this state passes no enter hook.
        /// </summary>
        private void SetCrawl()
        {
            if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                agent.Resume();

            agent.speed = 0.5f;
            SetCrawlTarget();
            SetNewAIState(null, Crawl, null);
        }

        private void SetCrawlTarget()
        {
            CrawlTarget = aiAgent.CurrentTarget;

            if (agent.enabled && agent.isOnNavMesh && CrawlTarget != null)
                agent.SetDestination(CrawlTarget.transform.position);
        }

        /// <summary>
        /// Health at or below 0 queues death from any state whose list holds this detector.
        /// </summary>
        private void DieDetector()
        {
            if (aiAgent.Health <= 0) AIDecision = SetDie;
        }

        /// <summary>
        /// A unit dying while crawling plays the crawl death; in every other state it plays a
        /// random normal death.
        /// </summary>
        private void SetDie()
        {
            if (State != AIUnitState.Crawl)
                SetDieNormal();
            else
                SetDieCrawl();
        }

        /// <summary>
        /// Clearing detectors and calling AIOff leaves no action and no detectors, so Update does
        /// nothing more for the unit until a Set method or Init runs again.
        /// </summary>
        private void SetDieNormal()
        {
            State = AIUnitState.Dead;

            if (audio != null) audio.PlayRandomDeath();

            if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                agent.Stop();

            CrossFade(hashDie, DeathLenght, "Die");
            Detectors.Clear();
            AIOff();
            aiAgent.Die();
        }

        private void SetDieCrawl()
        {
            State = AIUnitState.Dead;

            if (audio != null) audio.PlayRandomDeath();

            if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                agent.Stop();

            CrossFade(hashDieCrawl, DieCrawlLenght, "DieCrawl");
            Detectors.Clear();
            AIOff();
            aiAgent.Die();
        }

        /// <summary>
        /// Same timer pattern as the fall: the intro animation plays with detectors in place, then
        /// EatStart switches to the looping Eat action.
        /// </summary>
        public void SetEat()
        {
            SetNull();

            State = AIUnitState.Eat;
            CrossFade(hashEatIntro, EatIntroLenght, "EatIntro");
            EatIntro(null);
            SetTimer(EatIntroLenght, EatStart);
        }

        private void EatIntro(AIActionDelegate action)
        {
            DetectorsClear();
            DetectorsAdd(new AIActionDelegate[] {TargetDetector, HitDetector, CrawlDetector, DieDetector});
        }

        private void EatStart()
        {
            // aiAgent.EatTarget must be set by now, because Eat reads its transform every frame.
            EatTarget = aiAgent.EatTarget;
            CrossFade(hashEat, -1, "Eat");
            SetNewAIState(null, Eat, null);
        }

        private void Eat()
        {
            // Turns toward the target on the ground plane and keeps moving to it; at zero offset
            // both steps are skipped.
            EatLookPos = EatTarget.transform.position - go.transform.position;
            EatLookPos.y = 0;

            if (EatLookPos.magnitude > 0)
            {
                go.transform.rotation = Quaternion.Slerp(go.transform.rotation, Quaternion.LookRotation(EatLookPos), Time.deltaTime);
                agent.SetDestination(EatTarget.transform.position);
            }
        }

        /// <summary>
        /// The cache is refreshed on every run, so a hit is a drop between two runs. Example: cache
        /// 100 and health 80 queue SetHit and store 80. Init resets the cache to 0, so the first
        /// run only records health.
        /// </summary>
        private void HitDetector()
        {
            if (aiAgent.Health < HitHealthCache)
            {
                AIDecision = SetHit;
                HitHealthCache = aiAgent.Health;
            }
            else
            {
                HitHealthCache = aiAgent.Health;
            }
        }

        /// <summary>
        /// Stops, plays a random hit reaction and waits its length. HitEnter leaves out
        /// HitDetector, so further damage during the reaction does not restart it.
        /// </summary>
        public void SetHit()
        {
            State = AIUnitState.Damage;

            if (audio != null) audio.PlayRandomShot();

            if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                agent.Stop();

            CrossFade(hashHit, HitLenght, "Hit");
            HitEnter(null);
            SetTimer(CurrentAnimationLenght, HitExit);
        }

        private void HitEnter(AIActionDelegate action)
        {
            DetectorsClear();
            DetectorsAdd(new AIActionDelegate[] {CrawlDetector, DieDetector});
        }

        private void HitExit()
        {
            // Re-reads health because HitDetector did not run during the reaction; otherwise
            // damage taken meanwhile would count as a new hit. The unit then chases the main
            // camera's object.
            HitHealthCache = aiAgent.Health;
            aiAgent.CurrentTarget = Camera.main.gameObject;
            AIDecision = SetChase;
        }

        /// <summary>
        /// Enemies idle for a random 3 to 5 seconds and neutrals for one idle animation length;
        /// IdleEnd then queues SetWalk.
        /// </summary>
        public void SetIdle()
        {
            State = AIUnitState.Idle;
            IdleStart(null);

            if (audio != null) audio.PlayRandomIdle();

            if (aiAgent.AIType == AI_Agent._AI_Type.Enemy_AI)
                CrossFade(hashIdleEnemy, IdleEnemyLenght, "Idle");
            else
                CrossFade(hashIdleNeutral, IdleNeutralLenght, "Idle");

            if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                agent.Stop();

            if (aiAgent.AIType == AI_Agent._AI_Type.Enemy_AI)
                SetTimer(Random.Range(3f, 5f), IdleEnd);
            else
                SetTimer(CurrentAnimationLenght, IdleEnd);
        }

        private void IdleStart(AIActionDelegate action)
        {
            DetectorsClear();
            DetectorsAdd(new AIActionDelegate[] {TargetDetector, HitDetector, CrawlDetector, DieDetector});
        }

        private void IdleEnd()
        {
            AIDecision = SetWalk;
        }

        /// <summary>
        /// Needs the three core components. Filled length arrays are kept, so clip lookups happen
        /// once per unit. Find returns null for a missing name, so the controller must contain
        /// every named clip or reading length throws.
        /// </summary>
        public void Init()
        {
            if (anim == null || agent == null || aiAgent == null)
                return;

            AIOff();

            if (AllClips.Count <= 0)
                AllClips.AddRange(anim.runtimeAnimatorController.animationClips);

            IdleEnemyLenght = IdleEnemyLenght ?? new[]
            {
                AllClips.Find(query => query.name == "Idle0").length, AllClips.Find(query => query.name == "Idle1").length, AllClips.Find(query => query.name == "Idle2").length
            };

            IdleNeutralLenght = IdleNeutralLenght ?? new[] {AllClips.Find(query => query.name == "IdleThinking").length};

            WalkEnemyLenght = WalkEnemyLenght ?? new[]
            {
                AllClips.Find(query => query.name == "Walk0").length, AllClips.Find(query => query.name == "Walk1").length, AllClips.Find(query => query.name == "Walk2").length, AllClips.Find(query => query.name == "Walk3").length
            };

            WalkNeutralLenght = WalkNeutralLenght ?? new[] {AllClips.Find(query => query.name == "Walk4").length};

            HitLenght = HitLenght ?? new[] {AllClips.Find(query => query.name == "HitL").length, AllClips.Find(query => query.name == "HitR").length};
            DeathLenght = DeathLenght ?? new[] {AllClips.Find(query => query.name == "Death0").length, AllClips.Find(query => query.name == "Death1").length, AllClips.Find(query => query.name == "Death2").length};
            AttackLenght = AttackLenght ?? new[] {AllClips.Find(query => query.name == "Attack0").length, AllClips.Find(query => query.name == "Attack1").length, AllClips.Find(query => query.name == "Attack2").length};
            FallDownLenght = AllClips.Find(query => query.name == "FallDown").length;

            EatIntroLenght = Mathf.Abs(EatIntroLenght) < Mathf.Epsilon ? AllClips.Find(query => query.name == "EatIntro").length : EatIntroLenght;
            DieCrawlLenght = Mathf.Abs(DieCrawlLenght) < Mathf.Epsilon ? AllClips.Find(query => query.name == "DieCrawl").length : DieCrawlLenght;

            agent.angularSpeed = 720;
            // Base speed grows with the player's level: level 6 gives 5 + 6/3 = 7.
            agent.speed = 5 + Singleton<StatisticsManager>.GetInstance().GetLevelByXP(Singleton<StatisticsManager>.GetInstance().XP) / 3f;
            // NavMeshAgent radius and height scale with the transform, so dividing by localScale.x
            // keeps about 0.3 and 1.5 world units for uniformly scaled units. At scale 2 the
            // values set are 0.15 and 0.75.
            agent.radius = 0.3f / agent.transform.localScale.x;
            agent.height = 1.5f / agent.transform.localScale.x;
            // Per-state caches are reset so a unit that runs Init again starts fresh.
            LegsCount = 2;
            CanShootSecondLeg = false;
            AttackTarget = null;
            AttackTargetAgent = null;
            AttackLookPos = Vector3.zero;
            HitHealthCache = 0;
            WanderTarget = null;
            WanderLastTarget = null;
            WanderIterator = 0;
            ChaseTarget = null;
            CrawlTarget = null;
            CrawlHealth = 0;
            EatTarget = null;
            EatLookPos = Vector3.zero;
            DetectorPass = 0;
            DetectorDistance = 0;
            DetectorForward = Vector3.zero;
            DetectorOrigin = Vector3.zero;
            DetectorDirection = Vector3.zero;
            DetectorTargetPosition = Vector3.zero;
            DetectorAgentPosition = Vector3.zero;

            // Arena mode starts chasing the main camera at once; otherwise the unit idles.
            if (aiAgent.ArenaMode)
                Arena();
            else
                SetIdle();
        }

        /// <summary>
        /// Inactive units are left alone; otherwise the target becomes the main camera's object and
        /// the chase starts.
        /// </summary>
        public void Arena()
        {
            if (!aiAgent.gameObject.activeInHierarchy)
                return;

            if (aiAgent == null || Camera.main == null || Camera.main.gameObject == null)
                return;

            aiAgent.CurrentTarget = Camera.main.gameObject;
            SetChase();
        }

        /// <summary>
        /// Replaces the current action with Timer. The callback runs in Update's action step, so
        /// detectors can still override whatever decision it assigns in that frame.
        /// </summary>
        public void SetTimer(float timervalue, TimerEvent OnTimer)
        {
            timer = timervalue;
            OnTimerEvent = OnTimer;
            SetNewAIState(null, Timer, null);
        }

        private void Timer()
        {
            timer -= Time.deltaTime;
            // Fires once: resetting to -100 puts the value below -99, so later frames cannot fire
            // again until the next SetTimer. Example: SetTimer(0.5) at 60 frames per second fires
            // after roughly 30 frames.
            if (timer < 0 && timer > -99)
            {
                timer = -100;
                OnTimerEvent();
            }
        }

        public void AIOff()
        {
            Detectors.Clear();
            // The running state's exit hook runs first, so a chase leaves its target handler.
            SetNewAIState(null, null, null);
            OnStateEnter = null;
            OnStateExit = null;
        }

        /// <summary>
        /// Ends the current state like AIOff but keeps the detectors.
        /// </summary>
        public void SetNull()
        {
            SetNewAIState(null, null, null);
        }

        /// <summary>
        /// Searches only for enemy units with no target or a beacon target, and only while
        /// AITargets and AIEnemies are both non-empty. One target is tested per frame in
        /// round-robin order: with three targets the passes test indices 0, 1, 2, 0 and so on.
        /// </summary>
        private void TargetDetector()
        {
            if (aiAgent.CurrentTarget != null && !aiAgent.CurrentTarget.CompareTag("Beacon"))
                return;

            if (aiAgent.AIType == AI_Agent._AI_Type.Neutral_AI)
                return;

            if (Singleton<NewAI>.GetInstance().AITargets.Count == 0 || Singleton<NewAI>.GetInstance().AIEnemies.Count == 0)
                return;

            DetectorAgentPosition = go.transform.position;
            DetectorForward = go.transform.forward;

            GetTargetPosition();
            Check();

            DetectorPass++;
        }

        private void Check()
        {
            // Each field of view is tested in turn and each match calls Found, so one pass can
            // call Found more than once.
            for (var o = 0; o < aiAgent.FieldsOfView.Length; o++)
            {
                DetectorDistance = Vector3.SqrMagnitude(DetectorTargetPosition - DetectorAgentPosition);
                if (DetectorDistance < aiAgent.FieldsOfView[o].Distance * aiAgent.FieldsOfView[o].Distance)
                {
                    if (aiAgent.FieldsOfView[o].isHear && DetectHear) Found();

                    if (!aiAgent.FieldsOfView[o].isHear && DetectFOV)
                    {
                        // FromToRotation's yaw lies between 0 and 360, so both sides of forward
                        // are accepted: an Angle of 90 allows yaw below 45 or above 315.
                        var Between = Mathf.Abs(Quaternion.FromToRotation(DetectorForward, DetectorTargetPosition - DetectorAgentPosition).eulerAngles.y);
                        var Angle = aiAgent.FieldsOfView[o].Angle / 2;

                        if (Between < Angle || Between > 360 - Angle) Found();
                    }
                }
            }
        }

        private void GetTargetPosition()
        {
            if (aiAgent.AIType == AI_Agent._AI_Type.Enemy_AI)
                GetTargetFromArray(ref Singleton<NewAI>.GetInstance().AITargets);
        }

        /// <summary>
        /// DetectorPass wraps to 0 when it runs past the list, including after the list shrinks.
        /// </summary>
        private void GetTargetFromArray(ref List<AIUnit> Array)
        {
            if (DetectorPass >= Array.Count)
                DetectorPass = 0;

            if (Array.Count > 0)
                DetectorTargetPosition = Array[DetectorPass].go.transform.position;
        }

        /// <summary>
        /// Casts 20 units from 2.5 units above the unit toward the target. The else pairs with the
        /// inner if: an Untagged hit blocks, an Enemy hit blocks enemy units, and any other tag, or
        /// no hit at all, lets detection through.
        /// </summary>
        private void Found()
        {
            DetectorOrigin = DetectorAgentPosition + Vector3.up * 2.5f;
            DetectorDirection = Vector3.Normalize(DetectorTargetPosition - DetectorOrigin);

            if (Physics.Raycast(DetectorOrigin, DetectorDirection, out DetectorHit, 20))
                if (!DetectorHit.collider.CompareTag("Untagged"))
                {
                    if (aiAgent.AIType == AI_Agent._AI_Type.Enemy_AI && DetectorHit.collider.CompareTag("Enemy"))
                        return;
                }
                else
                    return;

            // DetectorPass still holds this frame's index here, because TargetDetector advances it
            // only after Check returns. An existing non-beacon target is kept.
            if (aiAgent.CurrentTarget == null || aiAgent.CurrentTarget.CompareTag("Beacon"))
                if (aiAgent.AIType == AI_Agent._AI_Type.Enemy_AI && Singleton<NewAI>.GetInstance().AITargets.Count > DetectorPass)
                    aiAgent.CurrentTarget = Singleton<NewAI>.GetInstance().AITargets[DetectorPass].go;

            if (aiAgent.AIType == AI_Agent._AI_Type.Enemy_AI)
                AIDecision = SetChase;
        }

        /// <summary>
        /// Without waypoints the walk lasts a random 3 to 5 seconds before WalkEnd queues idle.
        /// With waypoints no timer is set, and WanderDetector ends the walk on arrival.
        /// </summary>
        public void SetWalk()
        {
            State = AIUnitState.Walk;
            UseWaypoints = true;

            if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                agent.Resume();

            if (aiAgent.Waypoints == null || aiAgent.Waypoints.Count == 0)
            {
                WalkStart(null);
                SetTimer(Random.Range(3f, 5f), WalkEnd);
            }
            else
            {
                WalkStart(null);
            }
        }

        /// <summary>
        /// State must be Walk before Wander runs, because Wander ignores other states. WanderTo
        /// sets no timer of its own, so WanderDetector keeps choosing points near the unit as each
        /// is reached.
        /// </summary>
        public void WanderTo(Vector3 Destination)
        {
            State = AIUnitState.Walk;
            UseWaypoints = false;

            if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                agent.Resume();

            DetectorsClear();
            DetectorsAdd(new AIActionDelegate[] {WanderDetector, TargetDetector, HitDetector, CrawlDetector, DieDetector});
            Wander(Destination);

            if (aiAgent.AIType == AI_Agent._AI_Type.Enemy_AI)
            {
                CrossFade(hashEnemyWalk, WalkEnemyLenght, "Walk");
                agent.speed = 1;
            }
            else
            {
                CrossFade(hashNeutralWalk, WalkNeutralLenght, "Walk");
                agent.speed = 1;
            }
        }

        private void Wander()
        {
            // Random point up to 3 units away on each ground axis.
            Wander(go.transform.position + new Vector3(Random.Range(-3f, 3f), 0, Random.Range(-3f, 3f)));
        }

        private void Wander(Vector3 Target)
        {
            if (State != AIUnitState.Walk)
                return;

            // Each new destination plays an idle sound.
            if (audio != null) audio.PlayRandomIdle();

            if (agent.enabled && agent.isOnNavMesh)
                agent.SetDestination(Target);
        }

        private void WalkStart(AIActionDelegate action)
        {
            DetectorsClear();
            DetectorsAdd(new AIActionDelegate[] {WanderDetector, TargetDetector, HitDetector, CrawlDetector, DieDetector});

            if (aiAgent.Waypoints == null || aiAgent.Waypoints.Count == 0)
            {
                Wander();
            }
            else
            {
                // WanderIterator is advanced once per arrival at a waypoint.
                if (aiAgent.Patrol && WanderIterator >= aiAgent.Waypoints.Count)
                    WanderIterator = 0;

                // Repeats until it picks a waypoint other than the previous one: patrol mode takes
                // the one at WanderIterator, otherwise a random index. After a lone waypoint is
                // reached, WanderDetector clears the list, so the next walk wanders randomly
                // instead.
                while (WanderTarget == null || WanderTarget == WanderLastTarget)
                    WanderTarget = aiAgent.Waypoints[aiAgent.Patrol ? WanderIterator : Utils.RandomRange(0, aiAgent.Waypoints.Count - 1)];

                WanderLastTarget = WanderTarget;
                Wander(WanderTarget.position);
            }

            if (aiAgent.AIType == AI_Agent._AI_Type.Enemy_AI)
            {
                CrossFade(hashEnemyWalk, WalkEnemyLenght, "Walk");
                // Enemies walk at 0.5 and neutrals at 1.
                agent.speed = 0.5f;
            }
            else
            {
                CrossFade(hashNeutralWalk, WalkNeutralLenght, "Walk");
                agent.speed = 1;
            }
        }

        private void WalkEnd()
        {
            AIDecision = SetIdle;
        }

        /// <summary>
        /// Random wandering picks a new point once less than 1 unit remains; a remainingDistance of
        /// exactly 0 does not count as arrival.
        /// </summary>
        private void WanderDetector()
        {
            if (aiAgent.Waypoints == null || aiAgent.Waypoints.Count == 0 || !UseWaypoints)
            {
                if (agent.enabled && agent.isOnNavMesh && agent.remainingDistance > 0 && agent.remainingDistance < 1f) Wander();
            }
            else
            {
                // With waypoints, losing the path marks arrival. While no path exists the start
                // rotation is re-read each frame, and the unit turns toward the waypoint's forward
                // over about one second as WanderT climbs to 1.
                if (agent.enabled && agent.isOnNavMesh && !agent.hasPath)
                {
                    WanderBaseRotation = go.transform.rotation;
                    WanderLookRotation = Quaternion.LookRotation(WanderTarget.forward);
                    WanderArrived = true;
                }

                if (WanderArrived)
                {
                    if (WanderT < 1)
                    {
                        go.transform.rotation = Quaternion.Slerp(WanderBaseRotation, WanderLookRotation, WanderT);
                        WanderT += Time.deltaTime;
                    }
                    else
                    {
                        // Then the patrol index advances, a lone waypoint is removed, and the unit
                        // idles before its next walk.
                        if (aiAgent.Patrol)
                            WanderIterator++;

                        if (aiAgent.Waypoints.Count == 1)
                            aiAgent.Waypoints.Clear();

                        WanderT = 0;
                        WanderArrived = false;
                        AIDecision = SetIdle;
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// AddBeacon reads the state to pick idle or walking enemies, and SetDie reads it to choose the
    /// crawl death.
    /// </summary>
    public enum AIUnitState
    {
        None,
        Idle,
        Walk,
        Wander,
        Chase,
        Attack,
        Damage,
        Eat,
        Crawl,
        Dead
    }

    /// <summary>
    /// Signature of per-frame state actions and of detectors.
    /// </summary>
    public delegate void AIActionDelegate();

    /// <summary>
    /// Signature of the one-shot transitions stored in AIDecision.
    /// </summary>
    public delegate void AIDecisionDelegate();

    /// <summary>
    /// Enter and exit hooks receive the action that is starting or ending.
    /// </summary>
    public delegate void OnStateEnterDelegate(AIActionDelegate action);

    public delegate void OnStateExitDelegate(AIActionDelegate action);
}
