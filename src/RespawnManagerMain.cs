using System.Collections;
using System.Collections.Generic;
using Smooth.Pools;
using UnityEngine;

/// <summary>
/// Manages enemies spawnning
/// </summary>
public class RespawnManagerMain : Singleton<RespawnManagerMain>, IRespawner {
	/// <summary>
	/// Logs debug prefix
	/// </summary>
	private const string LogPrefix = "RespawnManager ";
	/// <summary>
	/// All npcs can't spawn closer, than this radius at player's pos
	/// </summary>
	private const float MinRange = 15f;
	/// <summary>
	/// Max npcs at screen
	/// </summary>
	private const int NormalEnemiesLinit = 15;
	/// <summary>
	/// Max npcs 
	/// </summary>
	private const int LowEnemiesLimit = 8;
	/// <summary>
	/// Delay duration between full spawns
	/// </summary>
	private const float LongSpawnDelay = 6f;
	/// <summary>
	/// Delay duration between spawns when spawning new wave
	/// </summary>
	private const float ShortSpawnDelay = 0.3f;
	/// <summary>
	/// Time in seconds, for random spawn. It does not affects spawnning when arena mode activated
	/// </summary>
	private const float MobTimer = 120f;
	/// <summary>
	/// Number of enemies in a mob
	/// </summary>
	private const int MobSize = 10;

	/// <summary>
	/// Npcs that should be despawned
	/// </summary>
	private List<AI_Agent_Enemy> _despawnQueue;
	/// <summary>
	/// Local Instance of AI state for despawning purposes
	/// </summary>
	private NewAI.AIUnitState _state;
	/// <summary>
	/// Should be true, if despawn daemon coroutine running
	/// To make sure, that this coroutine woe once
	/// </summary>
	private bool _despawnDaemonRunning = false;
	/// <summary>
	/// Handler will contain instance of daemon coroutine
	/// </summary>
	private Coroutine _desapwnDaemonHandler;
	
	/// <summary>
	/// It is set true, if player on arena and false if player on story level
	/// </summary>
	private bool _arenamode = false;
	/// <summary>
	/// Maximum enemies around player. Depends on graphics settings
	/// </summary>
	private int _maxActiveEnemies;
	/// <summary>
	/// Time between full waves spawn
	/// </summary>
	private YieldInstruction _longDelay;
	/// <summary>
	/// Time between single spawnns in wave
	/// </summary>
	private YieldInstruction _shortDelay;
	/// <summary>
	/// Current delay. In arena it temporary becomes _shortDelay
	/// </summary>
	private YieldInstruction _delay;
	/// <summary>
	/// Actual active enemies
	/// </summary>
	private int _currentActive = 0;
	/// <summary>
	/// Player position
	/// </summary>
	protected Transform Player;
	/// <summary>
	/// All raycast results
	/// </summary>
	private RaycastHit _cachedRaycastHit;
	/// <summary>
	/// All Navmesh sample results
	/// </summary>
	private NavMeshHit _cachedNavmeshHit01,_cachedNavmeshHit02,_cachedNavmeshHit03,_cachedNavmeshHit04;
	/// <summary>
	/// Raycast origin
	/// </summary>
	private Vector3 _origin, _direction1, _direction2, _direction3;
	
	/// <summary>
	/// True, if mob is enabled
	/// </summary>
	private bool _mob = true;
	/// <summary>
	/// Actual spawn point during mob spawnning loop
	/// </summary>
	private SpawnPoint _mobSpawnPoint;
	/// <summary>
	/// Mob interval
	/// </summary>
	private float _mobInterval = 999f;
	/// <summary>
	/// Incoming sound effect
	/// </summary>
	private AudioClip _mobClip;
	/// <summary>
	/// Cached mixers
	/// </summary>
	private List<UnityEngine.Audio.AudioMixerGroup> _mixers = new List<UnityEngine.Audio.AudioMixerGroup>();
	/// <summary>
	/// Contains allowed points for mob spawning
	/// </summary>
	private List<SpawnPoint> _mobQueue = new List<SpawnPoint>();
    
	/// <summary>
	/// Actual spawn point during normal spawning loop
	/// </summary>
	private SpawnPoint _point;
	/// <summary>
	/// Handler contains spawn daemon coroutine
	/// </summary>
	private Coroutine _spawnDaemonHandler;
	/// <summary>
	/// Wheter, spawn daemons is running or not
	/// </summary>
	private bool _spawnDaemonRunning = false;
	/// <summary>
	/// Contains spawn points for spawnning purposes
	/// </summary>
	private List<SpawnPoint> _spawnQueue = new List<SpawnPoint>();
	/// <summary>
	/// Sets enemies limit and delays
	/// </summary>
	public RespawnManagerMain() {
		// The limit is fixed once at construction, so changing the skinned mesh setting later does
		// not change it until a new instance is made.
		_maxActiveEnemies = Singleton<GraphicsOptimizer>.GetInstance().isLimitSkinnedMeshes ? LowEnemiesLimit : NormalEnemiesLinit;
		_longDelay = new WaitForSeconds(LongSpawnDelay);
		// In arena mode the daemon waits the short delay after each spawn until SetSlowSpawn is
		// called.
		_shortDelay = new WaitForSeconds(ShortSpawnDelay);
		_delay = _shortDelay;
		_despawnQueue = new List<AI_Agent_Enemy>();
	}
	/// <summary>
	/// Put npc back in pool
	/// </summary>
	/// <param name="aiagent">Instance of AI_Agent_Enemy</param>
	public void Despawn(AI_Agent_Enemy aiagent) {
		_despawnQueue.Add(aiagent);
	}
	/// <summary>
	/// Put many npcs back in pool
	/// </summary>
	/// <param name="aiagents">Array of instances of AI_Agent_Enemy</param>
	public void Despawn(AI_Agent_Enemy[] aiagents) {
		_despawnQueue.AddRange(aiagents);
	}
	/// <summary>
	/// It is really useful on startsequence to clear all spawned enemies, when they are wandering around
	/// </summary>
	public void DespawnAll() {
		// Queued agents are pooled here, so the daemon must not pool them again.
		_despawnQueue.Clear();
		AI_Agent_Enemy[] _enemies = FindObjectsOfType<AI_Agent_Enemy>();
		for (int i = 0; i < _enemies.Length; i++) {
			PutBack(_enemies[i].gameObject, _enemies[i].pool);
		}
	}
	/// <summary>
	/// Execute despawning
	/// To avoid impacted frames, it handles one queued npc per frame.
	/// So if queue is big, it might cause you extra delay before all enemies will be put inside pool.
	/// </summary>
	/// <returns>Enumerator</returns>
	private IEnumerator DespawnDaemon() {
		_despawnDaemonRunning = true;
		while(true) {
			// Yielding first means at most one queued agent is handled per frame, even when the
			// queue is long.
			yield return null;
			if(_despawnQueue.Count > 0) {
				// The agent's id must be valid in NewAI.AIUnits, or this indexing throws and stops
				// the daemon.
				_state = Singleton<NewAI>.GetInstance().AIUnits[_despawnQueue[0].NewAIid].State;
				switch(_state) {
				    case NewAI.AIUnitState.None:
				    case NewAI.AIUnitState.Idle:
				    case NewAI.AIUnitState.Walk:
				    case NewAI.AIUnitState.Eat:
				    case NewAI.AIUnitState.Dead:
					    _despawnQueue[0].point = null;
					    PutBack(_despawnQueue[0].gameObject, _despawnQueue[0].pool);
					    break;
					// Agents in any other state are dropped from the queue without being pooled,
					// so they stay active until queued again.
					default:
						break;
				}
				// Removal happens in every case, so an agent is examined only once per Despawn
				// call.
				_despawnQueue.RemoveAt(0);
			}
		}	
	}
	/// <summary>
	/// True if player on arena, False if player on story level
	/// </summary>
	public bool ArenaMode {
		get {
			return _arenamode;
		}
	}
	/// <summary>
	/// Spawn daemon indicator
	/// </summary>
	public bool IsSpawn {
		get {
			return _spawnDaemonRunning;
		}     
	}
	/// <summary>
	/// Change delay to short delay
	/// </summary>
	public void SetFastSpawn() {
		_delay = _shortDelay;
	}
	/// <summary>
	/// Change delay to long delay
	/// </summary>
	public void SetSlowSpawn() {
		_delay = _longDelay;
	}
	/// <summary>
	/// Initialization. Pools prewarm and despawn daemon startup is here.
	/// </summary>
	public virtual void Init() {
		Player = GameObject.FindGameObjectWithTag("Player").transform;
		for(int i = 0; i < Pools.Enemies.EnemyPools.Length; i++) {
			Pools.Enemies.EnemyPools[i].ForcePrewarm();
		}
		if(!_despawnDaemonRunning && isActiveAndEnabled) {
			_desapwnDaemonHandler = StartCoroutine(DespawnDaemon());
		}
		Singleton<Dispather>.GetInstance().Logger.WriteLog(LogPrefix,"Initialization done");
	}
	/// <summary>
	/// Starts spawnning. 
	/// </summary>
	public void StartSpawn() {
		// This returns only when both daemons run; if only the despawn daemon is missing, it is
		// not started here.
		if(_spawnDaemonRunning && _despawnDaemonRunning) {
			return;
		}
		if(!_spawnDaemonRunning && isActiveAndEnabled) {
			_spawnDaemonHandler = StartCoroutine(SpawnDaemon());
		}
	}
	/// <summary>
	/// Stop spawning
	/// </summary>
	public void StopSpawn() {
		if(_spawnDaemonRunning) {
			_spawnDaemonRunning = false;
			// StopCoroutine skips the rest of the daemon, so the flag has to be cleared here by
			// hand.
			StopCoroutine(_spawnDaemonHandler);
		}
		// Clearing the queue means points must be queued again through Spawn before the next
		// StartSpawn.
		_spawnQueue.Clear();
	}
	/// <summary>
	/// Turn arena mode on.
	/// You must start spawn daemon by yourself.
	/// </summary>
	public void ArenaOn() {
		Singleton<Dispather>.GetInstance().Logger.WriteLog(LogPrefix,"Arena On");
		Singleton<NewAI>.GetInstance().Arena();
		_arenamode = true;
	}
	/// <summary>
	/// Turn arena mode off
	/// </summary>
	public void ArenaOff() {
		Singleton<Dispather>.GetInstance().Logger.WriteLog(LogPrefix,"Arena Off");
		_arenamode = false;
	}
	/// <summary>
	/// Set mob to true if you wish to enable mob
	/// </summary>
	public bool Mob {
		set {
			_mob = value;
		}
		get {
			return _mob;
		}
	}
	/// <summary>
	/// Add point to mobqueue
	/// </summary>
	/// <param name="point">SpawnPoint</param>
	public void MobQueueAdd(SpawnPoint point) {
		MobQueueLimit();
		_mobQueue.Add(point);
	}
	/// <summary>
	/// Add many points to mobqueue
	/// </summary>
	/// <param name="points">SpawnPoint[]</param>
	public void MobQueueAdd(SpawnPoint[] points) {
		for(int i = 0; i < points.Length;i++) {
			MobQueueLimit();
			_mobQueue.Add(points[i]);
		}
	}
	/// <summary>
	/// Limits mob queue, so no enemies spawn in places far from player
	/// </summary>
	private void MobQueueLimit() {
		// The check runs before each add, so the queue holds at most 6 points and the oldest is
		// dropped first.
		if(_mobQueue.Count > 5) {
			_mobQueue.RemoveAt(0);
		}
	}
	/// <summary>
	/// Remove point from mobqueue
	/// </summary>
	/// <param name="point">SpawnPoint</param>
	public void MobQueueRemove(SpawnPoint point) {
		_mobQueue.Remove(point);
	}
	/// <summary>
	/// Checks timer, if it is time to spawn
	/// </summary>
	private void TrySpawnRegularMob() {
		// _mobInterval is counted down once per daemon frame and reset to MobTimer after a mob or
		// a failed check.
		if(Mob && !_arenamode && _mobInterval < 0f) {
			if(_mobQueue.Count <= 0) {
				_mobInterval = MobTimer;
			} else {
				_mobSpawnPoint = _mobQueue[_mobQueue.Count-1];
				// Disallowed points are popped from the end, but the last remaining point is kept
				// even if it is not allowed.
				while(!_mobSpawnPoint.allowed && _mobQueue.Count > 1) {
					_mobQueue.RemoveAt(_mobQueue.Count-1);
					_mobSpawnPoint = _mobQueue[_mobQueue.Count-1];
				}
				// The count cannot be zero here because the loop above keeps at least one point,
				// so this branch is not reached.
				if(_mobQueue.Count <= 0) {
					_mobInterval = MobTimer;
				} else {
					NavMesh.SamplePosition(Player.position, out _cachedNavmeshHit01,5f,NavMesh.AllAreas);
					if(CheckPoint(_mobSpawnPoint) && Utils.HasNavMeshPath(_cachedNavmeshHit01.position, _mobSpawnPoint.transform.position)) {
						SpawnMob(_mobSpawnPoint);
					} else {
						// A point that fails the line of sight or path check is dropped and the
						// interval is not reset, so the next daemon frame tries the new last
						// point.
						_mobQueue.RemoveAt(_mobQueue.Count-1);
					}
				}
			}
		}
	}
	/// <summary>
	/// Force to spawn random mob without considering spawnmoblimit
	/// </summary>
	public void SpawnMob() {
		if(_mobQueue.Count > 0) {		
			for(int i = 0; i < _mobQueue.Count; i++) {
				NavMesh.SamplePosition(_mobQueue[i].transform.position,out _cachedNavmeshHit03,2f,NavMesh.AllAreas);
				NavMesh.SamplePosition(Player.position,out _cachedNavmeshHit04,2f,NavMesh.AllAreas);
				// Without the spawn daemon the line of sight check is skipped and only a nav path
				// is required.
				if(!_spawnDaemonRunning) {
					if(_mobQueue[i] != null && Utils.HasNavMeshPath(_cachedNavmeshHit03.position, _cachedNavmeshHit04.position)) {
						if(isActiveAndEnabled) {
							StartCoroutine(SpawnMobIE(_mobQueue[i]));
						}
						// Only the first usable point gets a mob; the rest of the queue is not
						// touched.
						return;
					} else {
						continue;
					}
				} else {
					if(_mobQueue[i] != null && CheckPoint(_mobQueue[i]) && Utils.HasNavMeshPath(_cachedNavmeshHit03.position, _cachedNavmeshHit04.position)) {
						if(isActiveAndEnabled) {
							StartCoroutine(SpawnMobIE(_mobQueue[i]));
						}
						return;
					} else {
						continue;
					}
				}
			}
		}
	}
	/// <summary>
	/// Force to spawn mob on specified point
	/// </summary>
	/// <param name="point">SpawnPoint</param>
	public void SpawnMob(SpawnPoint point) {
		if(isActiveAndEnabled) {
			StartCoroutine(SpawnMobIE(point));
		}
	}
	/// <summary>
	/// Mob spawnnning
	/// </summary>
	/// <param name="spawn">Spawnpoint</param>
	/// <returns>Enumerator</returns>
	private IEnumerator SpawnMobIE(SpawnPoint spawn) {
		Singleton<Dispather>.GetInstance().Logger.WriteLog(LogPrefix,"Spawn mob");
		if(spawn == null) {
			yield break;
		}
		// No sound is played and the timer is not reset when the enemy limit is already reached.
		if(_currentActive >= _maxActiveEnemies) {
			yield break;
		}
		// Reset at the start too, so the daemon does not start another mob while this one spawns.
		_mobInterval = MobTimer;
		PlayMobSound(spawn);
		// A mob is MobSize, 10 enemies, capped by the active enemy limit.
		yield return SpawnMob(spawn, MobSize);
		_mobInterval = MobTimer;
	}
	/// <summary>
	/// Spawn mob sound
	/// </summary>
	/// <param name="spawn">Actual spawn point</param>
	private void PlayMobSound(SpawnPoint spawn) {
		AudioSource _src = spawn.gameObject.AddComponent<AudioSource>();
		// The clip is loaded from Resources once and cached after that.
		_mobClip = _mobClip ?? (Resources.Load("Mob_Incoming") as AudioClip);
		if(_mixers.Count <= 0) {
			// Mixer groups are cached on first use; if none exist the search runs again on every
			// mob.
			_mixers.AddRange(Resources.FindObjectsOfTypeAll<UnityEngine.Audio.AudioMixerGroup>());
		}
		_src.outputAudioMixerGroup = _mixers.Find((UnityEngine.Audio.AudioMixerGroup query)=>{return query.name == "ZombiesSound";});
		_src.spatialBlend = 0.75f;
		_src.clip = _mobClip;
		_src.Play();
		// Removes only the added AudioSource after 7 seconds, so each mob adds and later removes
		// one component.
		Destroy(_src, 7f);
	}
	/// <summary>
	/// Mob spawnning with size paramater instead of spawnmoblimit
	/// </summary>
	/// <param name="point">Actual spawn point</param>
	/// <param name="mobSize">Size of mob</param>
	/// <returns>Enumerator</returns>
	private IEnumerator SpawnMob(SpawnPoint point, int mobSize) {
		for(int i = 0; i < mobSize; i++) {
			/// If we reach enemy limit, we stop spawning
			if(_currentActive >= _maxActiveEnemies) {
				break;
			}
			/// Raise spawn mob limit
			point.spawnlimit++;
			/// And spawn new enemy from allowed pools
			SpawnAtPointAllowed(point);
			yield return null;
		}
		/// Force each gameobject to switch into arena active mode
		for(int i = 0; i < point.Spawned.Count; i++) {
			// Every agent in point.Spawned is switched, including ones spawned earlier at this
			// point.
			point.Spawned[i].GetUnit().Arena();
		}
	}
	/// <summary>
	/// Add spawn point to spawn queue
	/// </summary>
	/// <param name="point">Spawn point</param>
	public void Spawn(SpawnPoint point) {
		_spawnQueue.Add(point);
	}
	/// <summary>
	/// Add spawn points to spawn queue
	/// </summary>
	/// <param name="points">Array of spawn points</param>
	public void Spawn(SpawnPoint[] points) {
		_spawnQueue.AddRange(points);
	}
	/// <summary>
	/// Force spawn on some spawnpoint
	/// </summary>
	/// <param name="point">Spawn point</param>
	/// <param name="keyword">Pool name filter</param>
	public void Spawn(SpawnPoint point, string keyword) {
		// A null point passes this guard, but then nothing is spawned because SpawnAtPoint needs
		// the point.
		if(point != null && point.spawnlimit <= 0)
			return;
		for(int i = 0; i < Pools.Enemies.EnemyPools.Length;i++) {
			if(!Pools.Enemies.EnemyPools[i].name.Contains(keyword))
				continue;
			if(point != null)
				SpawnAtPoint(point.transform.position, Pools.Enemies.EnemyPools[i]);
			// Only the first pool whose name contains the keyword is used.
			break;
		}
	}
	/// <summary>
	/// Remove point from spawn queue
	/// </summary>
	/// <param name="point">Spawn point</param>
	public void SpawnRemove(SpawnPoint point) {
		_spawnQueue.Remove(point);
	}
	/// <summary>
	/// Core AI daemon
	/// First - try to spawn at some point from spawn queue
	/// Second - spawns at mob spot
	/// </summary>
	/// <returns>Enumerator</returns>
	private IEnumerator SpawnDaemon() {
		_spawnDaemonRunning = true;
		// The scene needs an object tagged StartPoint, otherwise this throws when the daemon
		// starts.
		NavMesh.SamplePosition(GameObject.FindGameObjectWithTag("StartPoint").transform.position, out _cachedNavmeshHit02, 10f, NavMesh.AllAreas);
		var startPointPosition = _cachedNavmeshHit02.position;
		/// If some points are deleted - remove this points away
		if(_spawnQueue.Count > _maxActiveEnemies && !_arenamode) {
			NavMesh.SamplePosition(Player.position, out _cachedNavmeshHit01, 5f, NavMesh.AllAreas);
			// The square root assumes Utils.NavMeshDistance gives a squared distance.
			var distanceFromPlayer = Mathf.Sqrt(Utils.NavMeshDistance(_cachedNavmeshHit01.position, startPointPosition));
			_spawnQueue.RemoveAll((SpawnPoint query) => {return query == null;});
			/// Sort spawn queue by distance to player
			_spawnQueue.Sort(delegate(SpawnPoint s1, SpawnPoint s2) {
				// Points whose distance from the start is closest to the player's come first; equal
				// keys compare as 0.
				return Mathf.Abs(s1.MagnitudeFromStart - distanceFromPlayer).CompareTo(Mathf.Abs(s2.MagnitudeFromStart - distanceFromPlayer));
			});
			/// Force spawn when player on story level
			_mobSpawnPoint = _spawnQueue[_spawnQueue.Count-1];
		}
		/// Sync mob timer
		_mobInterval = MobTimer;
		while(true) {
			// Outside arena mode there is no extra delay after a spawn, so spawning is limited
			// only by the per-frame loop and the enemy cap.
			if(TryToSpawn() && _arenamode) {
				yield return _delay;
			}
			// The queue rotates every frame, whether or not a spawn happened, so each point gets a
			// turn.
			ScrollQueue();
			TrySpawnRegularMob();
			yield return new WaitForEndOfFrame();
			// The frame time is subtracted after the frame ends, so the mob timer counts real
			// seconds.
			_mobInterval -= Time.deltaTime;
		}
	}
	/// <summary>
	/// Tries to spawn at the first point of spawn queue
	/// Checks whether point is allowed, visible from player
	/// and far enough from player
	/// </summary>
	/// <returns>True if enemy was spawned</returns>
	private bool TryToSpawn() {
		if(_spawnQueue.Count <= 0 || _currentActive >= _maxActiveEnemies)
			return false;
		_point = _spawnQueue[0];
		if(_point == null) {
			// Null points are dropped here only when they reach the front; ScrollQueue does not
			// move them.
			_spawnQueue.RemoveAt(0);
			return false;
		}
		if(!_point.allowed) {
			Debug.DrawRay(_point.transform.position, Vector3.up*5, Color.red, 4);
			return false;
		}
		if(!CheckPoint(_point)) {
			Debug.DrawRay(_point.transform.position, Vector3.up*5, Color.yellow, 4);
			return false;
		}
		if(!DistanceCheck(Player.position, _point.transform.position)) {
			Debug.DrawRay(_point.transform.position, Vector3.up*5, Color.cyan, 4);
			return false;
		}
		SpawnAtPointAllowed(_point);
		return true;
	}
	/// <summary>
	/// Virtual distance check
	/// </summary>
	/// <param name="position">Player position</param>
	/// <param name="position2">Point position</param>
	/// <returns>True if point is far enough from player</returns>
	protected virtual bool DistanceCheck(Vector3 position, Vector3 position2) {
		if(!Singleton<Levels_Manager>.GetInstance().currentLevel.isArena && _arenamode) {
			// 475 is about 21.8 squared, so the spawn distance is larger in arena mode on a story
			// level.
			return Vector3.SqrMagnitude(position-position2) > 475f;
		}
		// MinRange, compared as a squared distance.
		return Vector3.SqrMagnitude(position-position2) > MinRange*MinRange;
	}
	/// <summary>
	/// Scolls spawn queue
	/// </summary>
	/// <param name="needAdd">True if you wish to put points to the end of queue instead of removing</param>
	private void ScrollQueue(bool needAdd = true) {
		// A null at the front stops rotation until TryToSpawn removes it.
		if(_spawnQueue.Count <= 0 || _spawnQueue[0] == null) {
			return;
		}
		if(needAdd) {
			_spawnQueue.Add(_spawnQueue[0]);
		}
		_spawnQueue.RemoveAt(0);
	}
	/// <summary>
	/// Casts a ray from player to point and checks that it does not hit an enemy
	/// </summary>
	/// <param name="point">Spawn point</param>
	/// <returns>CheckPointCheck</returns>
	private bool CheckPoint(SpawnPoint point) {
		if(point == null) {
			return false;
		}
		if(Player == null || Player.transform == null) {
			Player = GameObject.FindGameObjectWithTag("Player").transform;
		}
		if(Player != null && Player.transform != null) {
			// Requires something to be hit between the player and the point, and that it is not an
			// enemy.
			return Utils.Raycast(Player.transform.position+Vector3.up, point.transform.position+(Vector3.up*1.5f), ref _cachedRaycastHit) && !_cachedRaycastHit.collider.CompareTag("Enemy");
		} else {
			Singleton<Dispather>.GetInstance().Logger.WriteLog("Cannot reach player");
			return false;
		}
	}
	/// <summary>
	/// Spawn enemy at point, in case if it is under allowed spawnlimit
	/// </summary>
	/// <param name="point">Point.</param>
	private void SpawnAtPointAllowed(SpawnPoint point) {
		// Arena mode ignores the point's spawn limit.
		if(point.spawned >= point.spawnlimit && !_arenamode) {
			return;
		}
		List<Pool<GameObject>> _pool = point.GetAllowedPools();
		if(_pool.Count <= 0)
			return;
		// Assumes Utils.RandomRange has an inclusive upper bound, so Count-1 is the last valid
		// index.
		SpawnAtPoint(point.transform.position, point.GetAllowedPools()[Utils.RandomRange(0, point.GetAllowedPools().Count-1)], point);
	}
	/// <summary>
	/// Force spawnpoint
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="pool">Pool.</param>
	/// <param name="point">Point.</param>
	private void SpawnAtPoint(Vector3 position, Pool<GameObject> pool, SpawnPoint point = null) {
		GameObject enemy = pool.Borrow();
		enemy.GetComponent<AI_Agent_Enemy>().pool = pool;
		enemy.transform.position = position;
		enemy.transform.LookAt(Player.position);
		AI_Agent_Enemy agent = enemy.GetComponent<AI_Agent_Enemy>();
		agent.ArenaMode = _arenamode;
		agent.point = point;
		if(point != null) {
			point.Spawned.Add(agent);
			// In arena mode spawned is not counted, so the limit stays open for later spawns.
			if(!_arenamode)
				point.spawned++;
		}
		enemy.SetActive(true);
		_currentActive++;
	}
	/// <summary>
	/// Despawn regular enemy
	/// </summary>
	/// <param name="enemy">Enemy to add in pool</param>
	/// <param name="pool">Pool, which contains this enemy</param>
	public void PutBack(GameObject enemy, Pool<GameObject> pool) {
		if(enemy == null || pool == null) {
			return;
		}
		pool.Release(enemy);
		// The counter is lowered only when both the enemy and the pool are not null, so it matches
		// the increase in SpawnAtPoint.
		_currentActive--;
	}
}
