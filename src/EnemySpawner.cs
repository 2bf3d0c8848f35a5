/*
 * Turns wave data into enemies and releases them over time. Initialize builds a list of
 * SpawnGroups, either from the mission's enemy waves fetched by callback or, in debug mode, from
 * randomized editor definitions. Update counts down a group timer, and each group passed to
 * SpawnEnemyGroup turns pooled objects into configured enemies that wait inactive in
 * enemiesToSpawn. TryToSpawnEnemy places one at a time at a valid spawn point and moves it to
 * activeEnemies, and NotifyEnemyDeath returns it to enemyCache. Once the groups run out and
 * nothing remains, the mission ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol.Mission;

/// <summary>
/// The EnemyAudio on this object is handed to every enemy in SpawnEnemyGroup.
/// </summary>
[RequireComponent(typeof(EnemyAudio))]
public class EnemySpawner : MonoBehaviour
{
    /// <summary>
    /// Gates Update: while false, no group timer runs and no enemy is placed. Initialize resets it
    /// to false.
    /// </summary>
    [HideInInspector]
    public bool started = false;
    /// <summary>
    /// Searched by GameObject name in GetEnemyPrefab, so names must match exactly, such as
    /// Minion_03_Shooter_Car.
    /// </summary>
    public List<GameObject> enemyPrefabs;
    /// <summary>
    /// Set in Awake; if more than one spawner wakes, the last one to wake is kept.
    /// </summary>
    public static EnemySpawner instance;
    /// <summary>
    /// When true, Update no longer starts the next group early once every enemy is gone, so groups
    /// come only on their timer.
    /// </summary>
    public bool waitSpawnNextGroup = false;
    /// <summary>
    /// When true, KillLaggards runs every frame that a PathManager exists.
    /// </summary>
    public bool killLaggards = false;
    /// <summary>
    /// Distance behind the player on z beyond which KillLaggards kills an enemy; unbounded movers
    /// get ten times this.
    /// </summary>
    public float killDistance = 0.0f;
    /// <summary>
    /// Seconds until the next group; set to the group's timeLimit when a group spawns and counted
    /// down in Update.
    /// </summary>
    float timeToNextGroupSpawn = 0;
    /// <summary>
    /// Seconds until the next waiting enemy may be placed, taken from the last placed enemy's
    /// nextSpawnDelay. A failed placement leaves it at or below zero, so another try comes the next
    /// frame.
    /// </summary>
    float timeToNextEnemySpawn = 0;
    /// <summary>
    /// Pool of Enemy objects: SpawnEnemyGroup takes from it and NotifyEnemyDeath stores back into
    /// it.
    /// </summary>
    public InstanceCache enemyCache = null;

    /// <summary>
    /// Enemies that are configured but inactive and waiting for a spawn point; Update picks one at
    /// random.
    /// </summary>
    List<Enemy> enemiesToSpawn = null;
    /// <summary>
    /// Placed enemies, removed in NotifyEnemyDeath; an entry can still be listed here while its
    /// isLive is false.
    /// </summary>
    List<Enemy> activeEnemies = null;

    /// <summary>
    /// Entrance sequences, checked by name in EntranceMoveSequenceExists and passed to spawn
    /// points.
    /// </summary>
    public List<EntranceMoveSequence> moveEntrances = null;
    /// <summary>
    /// Template movement sequences, looked up by name and deep-copied for each enemy.
    /// </summary>
    public List<MoveSequence> movePatterns = null;
    /// <summary>
    /// Instantiated once for each pooled enemy that has no moveEventsObject yet.
    /// </summary>
    public GameObject moveEventsPrefab;

    /// <summary>
    /// CreateRangedWeapon uses the first entry whose weaponType matches.
    /// </summary>
    public List<EnemyWeaponPrefab> weaponPrefabs;

    /// <summary>
    /// These editor lists are read only when debugUsingEditorSpawnGroups is set: wave sets name
    /// waves, waves name weighted spawn groups, and spawn groups name enemies by id.
    /// </summary>
    public List<BossDef> bossDefinitions;
    public List<EnemyDef> enemyDefinitions;
    public List<EnemySpawnGroup> enemySpawnGroups;
    public List<EnemyWave> enemyWaves;
    public List<EnemyWaveSet> enemyWaveSets;
    /// <summary>
    /// Filled by CreateEnemyWavesDebug and read by SpawnNextEnemyGroup in debug mode.
    /// </summary>
    List<SpawnGroup> debugSpawnGroups;
    /// <summary>
    /// Rebuilt from the mission waves inside the data-model callback.
    /// </summary>
    List<SpawnGroup> sequentialSpawnGroups;
    /// <summary>
    /// Index of the last group spawned, -1 before the first; SpawnNextEnemyGroup increments it
    /// before indexing, so its first call uses group 0.
    /// </summary>
    int currSpawnGroupIndex = -1;
    /// <summary>
    /// Set only in the data-model callback; until then the non-debug path of SpawnNextEnemyGroup
    /// does nothing.
    /// </summary>
    bool initialized = false;
    
    /// <summary>
    /// Switches group building, enemy stats and the first prefab lookup from the data model to the
    /// editor lists above.
    /// </summary>
    public bool debugUsingEditorSpawnGroups = false;

    /// <summary>
    /// Its z position is the reference point for KillLaggards.
    /// </summary>
    public PlayerController playerController = null;
    public PlayerCollectiblesHandler collectiblesHandler = null;

    int _waveCount = 0;
    /// <summary>
    /// Counts the groups spawned since Initialize; each SpawnEnemyGroup call adds one, even for an
    /// empty group.
    /// </summary>
    public int waveCount
    {
        get { return _waveCount; }
        set { _waveCount = value; }
    }

    int _lastEnemyId = -1;
    /// <summary>
    /// Id of the most recently placed enemy; -1 until the first placement after Initialize.
    /// </summary>
    public int lastEnemyId
    {
        get { return _lastEnemyId; }
        set { _lastEnemyId = value; }
    }

    #region Implementation

    /// <summary>
    /// Creates the pool and the lists before Initialize or Update use them; the pool is given this
    /// object.
    /// </summary>
    public void Awake()
    {
        EnemySpawner.instance = this;

        this.enemyCache = new InstanceCache(this.gameObject);
        this.enemiesToSpawn = new List<Enemy>();
        this.activeEnemies = new List<Enemy>();
        this.debugSpawnGroups = new List<SpawnGroup>();
        this.sequentialSpawnGroups = new List<SpawnGroup>();
    }

    /// <summary>
    /// Resets the group timer, the index and the counters, then rebuilds the groups.
    /// timeToNextEnemySpawn, enemiesToSpawn and activeEnemies keep their current contents.
    /// </summary>
    public void Initialize()
    {
        started = false;
        timeToNextGroupSpawn = 0;

        currSpawnGroupIndex = -1;
        waveCount = 0;
        lastEnemyId = -1;
        
        if(debugUsingEditorSpawnGroups)
        {
            // Only the first wave set is used, so enemyWaveSets needs at least one entry.
            CreateEnemyWavesDebug(enemyWaveSets[0]);
        }
        else
        {
            // Returns before the groups exist; they are filled in later by callback.
            InitializeFromDataModel();    
        }
    }

    /// <summary>
    /// Maps an enemy id to a prefab. In debug mode an EnemyDef with the id is used first;
    /// otherwise, or when none matches, the name comes from the data model's class and initial
    /// mode. Example: class Miner with InitialMode Flyer gives Minion_08_Miner_Helicopter, and with
    /// any other mode gives Minion_04_Miner_Car; an unlisted class uses its own name. When no
    /// prefab in enemyPrefabs has that name, it logs an error and returns null.
    /// </summary>
    GameObject GetEnemyPrefab(int enemyID)
    {
        if(debugUsingEditorSpawnGroups)
        {
            foreach (EnemyDef iterEnemy in enemyDefinitions)
            {
                if (iterEnemy.enemyId == enemyID)
                    return iterEnemy.prefab;
            }
        }

        ThriftDataModel.Enemy enemy = Singleton<DataModelManager>.Instance.DataModel.Enemies[enemyID];

        string className = enemy.EnemyClass;
        // Only the exact string Flyer selects a helicopter prefab.
        bool flyer = enemy.InitialMode == "Flyer";

        string prefabName = className;
        switch (className)
        {
            case "Shooter":
                prefabName = flyer ? "Minion_07_Shooter_Helicopter" : "Minion_03_Shooter_Car";
                break;
            case "Miner":
                prefabName = flyer ? "Minion_08_Miner_Helicopter" : "Minion_04_Miner_Car";
                break;
            case "Beamer":
                prefabName = flyer ? "Minion_06_Beamer_Helicopter" : "Minion_02_Beamer_Car";
                break;
            case "Fodder":
                prefabName = flyer ? "Minion_05_Fodder_Helicopter" : "Minion_01_Fodder_Car";
                break;
            default:
                break;
        }

        foreach (GameObject iterPrefab in enemyPrefabs)
        {
            if (iterPrefab.name == prefabName)
                return iterPrefab;
        }
        
        Debug.LogError("Could not find enemy prefab '" + prefabName + "' (class=" + className + ")");
        return null;
    }

    /// <summary>
    /// Waits on StartupManager and then asks MissionManager for the waves. Both steps are
    /// callbacks, so initialized can stay false for several frames. Each wave becomes one
    /// SpawnGroup whose timeLimit is the wave's SpawnTime, holding its enemies in order with
    /// prefab, delay and mission record.
    /// </summary>
    void InitializeFromDataModel()
    {
        Singleton<StartupManager>.Instance.Callback(delegate()
        {
            Singleton<MissionManager>.Instance.GetEnemyWaves(delegate(List<ThriftProtocol.Mission.EnemyWave> enemyWaves)
            {
                if(this.sequentialSpawnGroups == null)
                    this.sequentialSpawnGroups = new List<SpawnGroup>();

                // Clearing first keeps a repeated Initialize from appending the waves a second
                // time.
                this.sequentialSpawnGroups.Clear();
                foreach (ThriftProtocol.Mission.EnemyWave iterWave in enemyWaves)
                {
                    SpawnGroup group = new SpawnGroup((float)iterWave.SpawnTime);
                    sequentialSpawnGroups.Add(group);

                    foreach(ThriftProtocol.Mission.Enemy iterEnemy in iterWave.Enemies)
                        group.Add(iterEnemy.EnemyId, GetEnemyPrefab(iterEnemy.EnemyId), iterEnemy.TimeDelay, iterEnemy);
                }

                this.initialized = true;
            });
        });
    }

    /// <summary>
    /// Runs two countdowns: the group timer starts the next group at zero, and the enemy timer
    /// places one waiting enemy at a time. A group also starts early when nothing is waiting and no
    /// active enemy is live, unless waitSpawnNextGroup is set. At most one group starts per frame.
    /// </summary>
    void Update()
    {
        if (!started)
            return;

        bool spawnedGroup = false;
        // True from the last group's index on; with 4 groups, for example, it holds from index 3,
        // capping the remaining wait at 5 seconds.
        if (currSpawnGroupIndex >= (debugUsingEditorSpawnGroups ? debugSpawnGroups.Count : sequentialSpawnGroups.Count) - 1)
        {
            // kill off the spawn timer a bit early so that we don't end the song too early
            // (enemy spawners deadline for flies occurs ~10s before the last hit)
            timeToNextGroupSpawn = Mathf.Min(timeToNextGroupSpawn, 5);
        }

        // Once the groups run out, SpawnEnemyGroup no longer resets this timer, so it stays at or
        // below zero and SpawnNextEnemyGroup re-checks the end-of-mission condition every frame.
        timeToNextGroupSpawn -= Time.deltaTime;
        if (!spawnedGroup && timeToNextGroupSpawn <= 0)
        {
            spawnedGroup = true;
            SpawnNextEnemyGroup();
        }

        // Enemies are placed only when a PathManager exists; without one, only the group timer
        // runs.
        if (PathManager.instance != null)
        {
            timeToNextEnemySpawn -= Time.deltaTime;
            if (timeToNextEnemySpawn <= 0 && enemiesToSpawn.Count > 0)
                TryToSpawnEnemy(enemiesToSpawn[UnityEngine.Random.Range(0, enemiesToSpawn.Count)]);

            // Counts waiting enemies plus live active ones, so an enemy still listed in
            // activeEnemies but not live does not hold back the next group.
            int activeEnemyCount = enemiesToSpawn.Count;
            foreach (Enemy enemy in activeEnemies)
            {
                if (enemy.isLive)
                    activeEnemyCount++;
            }

            if (!waitSpawnNextGroup && !spawnedGroup && activeEnemyCount == 0)
            {
                spawnedGroup = true;
                SpawnNextEnemyGroup();
            }

            if (killLaggards)
                KillLaggards();
        }
    }
    
    /// <summary>
    /// Advances to the next group and spawns it. Past the last group, it ends the mission once no
    /// enemy is listed as active or waiting and no collectible is live. The data-model path does
    /// nothing, not even advancing the index, until initialized is set and the mission is in
    /// progress; the two branches differ only in which list they read.
    /// </summary>
    void SpawnNextEnemyGroup()
    {
        if(debugUsingEditorSpawnGroups)
        {
            currSpawnGroupIndex++;
            if (currSpawnGroupIndex >= debugSpawnGroups.Count)
            {
                // Uses list counts, so an enemy still in activeEnemies delays the end even when it
                // is not live.
                if (activeEnemies.Count + enemiesToSpawn.Count <= 0 && CollectibleGenerator.instance.NumLiveInstances() == 0)
                {
                    PlayerController.instance.uiController.Hide();
                    Singleton<MissionManager>.Instance.EndMission();
                }
            }
            else
            {
                SpawnEnemyGroup(debugSpawnGroups[currSpawnGroupIndex]);
            }
        }
        else
        {
            if(initialized && Singleton<MissionManager>.Instance.inProgress)
            {
                currSpawnGroupIndex++;
                if (currSpawnGroupIndex >= sequentialSpawnGroups.Count)
                {
                    if (activeEnemies.Count + enemiesToSpawn.Count <= 0 && CollectibleGenerator.instance.NumLiveInstances() == 0)
                    {
                        PlayerController.instance.uiController.Hide();
                        Singleton<MissionManager>.Instance.EndMission();
                    }
                }
                else
                {
                    SpawnEnemyGroup(sequentialSpawnGroups[currSpawnGroupIndex]);
                }
            }
        }
    }

    /// <summary>
    /// Builds randomized debug groups from editor definitions. found is reused at each level of
    /// lookup, and the error for that level is logged only when it stays false.
    /// </summary>
    void CreateEnemyWavesDebug(EnemyWaveSet waveSet)
    {
        bool found = false;

        // build a bunch of debug waves
        foreach (EnemyWaveSetNode setNode in waveSet.waves)
        {
            found = false;
            Debug.Log("Creating debug spawn group for wave " + setNode.waveId);
            // Each wave-set node becomes one group timed by its spawnTime, and it is added before
            // its contents are looked up, so a failed lookup leaves an empty group in the list.
            SpawnGroup group = new SpawnGroup(setNode.spawnTime);
            debugSpawnGroups.Add(group);

            foreach (EnemyWave wave in enemyWaves)
            {
                if (wave.waveId == setNode.waveId)
                {
                    // Weighted pick: sum the weights, draw val between 0 and the total, then walk
                    // a running sum until it reaches val. Example: weights 1 and 3 give a total of
                    // 4, and val 2.5 skips the first (1 < 2.5) and picks the second (4 >= 2.5).
                    float totalWeight = 0;
                    foreach (EnemyWaveNode weightedGroup in wave.groups)
                        totalWeight += weightedGroup.weight;

                    float val = UnityEngine.Random.Range(0, totalWeight);

                    totalWeight = 0;
                    found = false;
                    foreach (EnemyWaveNode weightedGroup in wave.groups)
                    {
                        totalWeight += weightedGroup.weight;
                        if (totalWeight >= val)
                        {
                            foreach (EnemySpawnGroup spawnGroup in enemySpawnGroups)
                            {
                                if (spawnGroup.groupId == weightedGroup.groupId)
                                {
                                    foreach (EnemySpawnGroupNode enemy in spawnGroup.enemies)
                                    {
                                        found = false;
                                        foreach (EnemyDef iterEnemy in enemyDefinitions)
                                        {
                                            if (iterEnemy.enemyId == enemy.enemyId)
                                            {
                                                found = true;
                                                // Each enemy node rolls once against its clamped
                                                // probability; on success all count copies are
                                                // added, otherwise none.
                                                if (UnityEngine.Random.Range(0.0f, 1.0f) <= Mathf.Clamp01(enemy.probability))
                                                {
                                                    Debug.Log("Adding enemy " + enemy.enemyId + " (count=" + enemy.count + ")");
                                                    for (int count = 0; count < enemy.count; ++count)
                                                    {
                                                        ThriftProtocol.Mission.Enemy enemyInfo = new ThriftProtocol.Mission.Enemy();
                                                
                                                        // Green and red are each a coin flip, and blue is
                                                        // forced to 1 when both are 0, so every debug enemy
                                                        // carries at least one spark colour.
                                                        enemyInfo.GreenSparks = UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f ? 1 : 0;
                                                        enemyInfo.RedSparks = UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f ? 1 : 0;
                                                        enemyInfo.BlueSparks = (enemyInfo.GreenSparks == 0 && enemyInfo.RedSparks == 0) ? 1 : UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f ? 1 : 0;

                                                        // The debug delay before the next enemy is random,
                                                        // between 1 and 3 seconds.
                                                        group.Add(enemy.enemyId, GetEnemyPrefab(enemy.enemyId), UnityEngine.Random.Range(1.0f, 3.0f), enemyInfo);
                                                    }
                                                }
                                                // Stops at the first definition with the id; later
                                                // duplicates are ignored.
                                                break;
                                            }
                                        }
                                        if (!found)
                                        {
                                            Debug.LogError("Could not find enemy " + enemy.enemyId);
                                            found = true;
                                        }
                                    }
                                    break;
                                }
                            }
                            if (!found)
                            {
                                Debug.LogError("Could not find spawn group " + weightedGroup.groupId);
                                found = true;
                            }
                            break;
                        }
                    }
                    if (!found)
                    {
                        Debug.LogError("Could not select spawn group based on weight. totalWeight=" + totalWeight + ", val=" + val);
                        found = true;
                    }
                    break;
                }
            }
            if (!found)
            {
                Debug.LogError("Could not find wave definition " + setNode.waveId);
                found = true;
            }
        }
    }
    
    /// <summary>
    /// Builds every enemy in a group and leaves each one inactive in enemiesToSpawn; nothing is
    /// placed in the level here. For each id it gathers stats (EnemyDef and BossDef in debug mode,
    /// the data model otherwise), takes an object from the pool, then adds the entrance, movement
    /// sequences, move events, ranged weapons and combat values. Passing false for
    /// advanceNextSpawnTime keeps the current group timer.
    /// </summary>
    void SpawnEnemyGroup(SpawnGroup group, bool advanceNextSpawnTime = true)
    {
        waveCount++;

        // advance time to next enemy group
        if (advanceNextSpawnTime)
            timeToNextGroupSpawn = group.timeLimit;

        for (var i = 0; i < group.enemyIds.Count; i++)
        {
            // grab enemy and boss from data model (or create them, if in debug mode)
            ThriftDataModel.Enemy enemy = new ThriftDataModel.Enemy();
            // Enemies without boss data keep this blank Boss.
            ThriftDataModel.Boss bossInfo = new ThriftDataModel.Boss();
            if (debugUsingEditorSpawnGroups)
            {
                foreach (EnemyDef iterEnemy in enemyDefinitions)
                {
                    if (iterEnemy.enemyId == group.enemyIds[i])
                    {
                        // Enum fields are stored as their names, so the Enum.Parse calls below
                        // read both sources the same way.
                        enemy.EnemyId = iterEnemy.enemyId;
                        enemy.AppearType = iterEnemy.entrance.ToString();
                        enemy.TargetDistance = iterEnemy.targetDistance;
                        enemy.MoveType = iterEnemy.attackPattern.ToString();
                        enemy.FlyerDuration = (int)iterEnemy.altDuration;
                        enemy.InitialMode = iterEnemy.startingForm.ToString();
                        enemy.Ltv = (int)iterEnemy.lifetime;
                        enemy.RateOfFire = iterEnemy.rateOfFire;
                        enemy.LengthOfAttack = iterEnemy.lengthOfAttack;
                        enemy.FrequencyOfAttack = iterEnemy.frequencyOfAttack;
                        enemy.WarningDuration = iterEnemy.warningDuration;
                        enemy.DpRanged = iterEnemy.dpRanged;
                        enemy.DpMelee = iterEnemy.dpMelee;
                        enemy.Hp = iterEnemy.hp;
                        enemy.LateralSpeed = iterEnemy.lateralSpeed;
                        enemy.FireMovement = iterEnemy.fireMovement;
                        enemy.WeaponType = iterEnemy.weaponType.ToString();
                        enemy.IsBoss = iterEnemy.isBoss;
                        enemy.KeepDistance = iterEnemy.keepDistance;
                        enemy.Reenter = iterEnemy.reenter;
                        enemy.DartAhead = iterEnemy.dartAhead;
                        
                        foreach (BossDef iterBoss in bossDefinitions)
                        {
                            if (iterBoss.enemyId == group.enemyIds[i])
                            {
                                bossInfo.RateOfFire2 = iterBoss.rateOfFire2;
                                bossInfo.LengthOfAttack2 = iterBoss.lengthOfAttack2;
                                bossInfo.FrequencyOfAttack2 = iterBoss.frequencyOfAttack2;
                                bossInfo.WarningDuration2 = iterBoss.warningDuration2;
                                bossInfo.DpRanged2 = iterBoss.dpRanged2;
                                bossInfo.FireMovement2 = iterBoss.fireMovement2;
                                break;
                            }
                        }

                        break;
                    }
                }
            }
            else
            {
                enemy = Singleton<DataModelManager>.Instance.DataModel.Enemies[group.enemyIds[i]];
                // Only ids present in Bosses get boss stats.
                if(Singleton<DataModelManager>.Instance.DataModel.Bosses.ContainsKey(group.enemyIds[i]))
                    bossInfo = Singleton<DataModelManager>.Instance.DataModel.Bosses[group.enemyIds[i]];
            }
            
            // initialize enemy
            GameObject enemyObj = enemyCache.RetrieveOrCreate<Enemy>(group.prefabs[i]);
            // Pooled objects are put back under the spawner each time they are reused.
            enemyObj.transform.parent = this.transform;
            Enemy e = enemyObj.GetComponent<Enemy>();
            
            // A pooled enemy keeps its move-events object when it is reused, so the object is
            // created only once per instance.
            if (e.moveEventsObject == null)
            {
                e.moveEventsObject = Instantiate(moveEventsPrefab) as GameObject;
                e.moveEventsObject.transform.parent = e.transform;
            }
            
            e.Initialize(group.prefabs[i], group.enemyIds[i], enemy, this.GetComponent<EnemyAudio>(),
                         group.enemyInfo[i].BlueSparks,
                         group.enemyInfo[i].GreenSparks,
                         group.enemyInfo[i].RedSparks);
            // After this enemy is placed, this value becomes the wait before the next one.
            e.nextSpawnDelay = group.timeDelays[i];

            // setup entrance animation
            EnemyEntrance entrance = (EnemyEntrance)System.Enum.Parse(typeof(EnemyEntrance), enemy.AppearType);
            if (entrance == EnemyEntrance.Side)
            {
                // randomize left/right
                entrance = (UnityEngine.Random.Range(0, 2) == 0) ? EnemyEntrance.Running_Left : EnemyEntrance.Running_Right;
            }
            if (entrance == EnemyEntrance.Parked)
            {
                // parked entrance forces enemy to be a car
                enemy.InitialMode = "Car";
            }
            // Example: Side may become Running_Left, and with InitialMode Flyer the name is
            // Running_Left_Flyer. A missing name is logged and no entrance is added.
            string entranceSequenceName = entrance.ToString() + "_" + enemy.InitialMode;
            if (EntranceMoveSequenceExists(entranceSequenceName))
                e.AddEntranceSequence(entrance.ToString() + "_" + enemy.InitialMode);

            // setup movement sequence
            EnemyWeaponType rangedWeapon = (EnemyWeaponType)System.Enum.Parse(typeof (EnemyWeaponType), enemy.WeaponType);
            EnemyAttackPattern pattern = (EnemyAttackPattern)System.Enum.Parse(typeof (EnemyAttackPattern), enemy.MoveType);
            // Example: TargetDistance 0.5 gives 50 + 40 = 90, 0 gives 50 and 1 gives 130. The
            // value feeds the get-in-position, KeepDistance, Re-Enter and DartAhead targets and
            // the trigger distances below.
            float keepDistance = 50f + 80f * (float)enemy.TargetDistance; // z start position for enemy spawn based on room target distance
            // Custom skips every generated sequence and move event; weapons and combat values are
            // still set up below.
            if (pattern != EnemyAttackPattern.Custom)
            {
                // Any InitialMode other than Flyer uses the Ground family.
                e.EnableMoveEventFamily(entrance.ToString() + "_" + (enemy.InitialMode == "Flyer" ? "Flyer" : "Ground") + "_Done");
                
                MoveSequence moveseq;
                string seqName;
                
                if (entrance == EnemyEntrance.Center || entrance == EnemyEntrance.Behind)
                {
                    // add behind/center entrance movement pattern
                    seqName = "GetInPosition_" + entrance.ToString() + "_" + (enemy.InitialMode == "Flyer" ? "Flyer" : "Ground");
                    moveseq = GetCopyOfMoveSequence(seqName);
                    // Only the copy is edited, so setting the first action's z target here leaves
                    // the shared template unchanged.
                    moveseq.moveActions[0].zPosition.value = keepDistance;
                    e.AddMovementSequence(moveseq);

                    e.EnableMoveEventFamily("GetInPosition_" + entrance.ToString());
                    MoveEventTransform moveEvent = e.EnableMoveEvent("GetInPosition_" + entrance.ToString() + "_Done") as MoveEventTransform;
                    // The as-cast gives null when the event is missing or of another type, so the
                    // trigger is set only when it fits.
                    if (moveEvent)
                    {
                        moveEvent.triggerValue = keepDistance;
                    }
                }
                else if (entrance == EnemyEntrance.Parked)
                {
                    // wait for player to get close
                    e.EnableMoveEventFamily("Parked");
                    MoveEventProximity moveEvent = e.EnableMoveEvent("Parked_PlayerClose") as MoveEventProximity;
                    if (moveEvent)
                    {
                        moveEvent.front = keepDistance;
                    }
                }

                // add default movement patterns
                EnemyStartingForm startForm = (EnemyStartingForm)System.Enum.Parse(typeof(EnemyStartingForm), enemy.InitialMode);
                // A Car start becomes Robot once its Transform sequence is added, so the checks
                // below treat cars as robots.
                if (startForm == EnemyStartingForm.Car)
                {
                    // car -> robot transformation -> base movement pattern
                    startForm = EnemyStartingForm.Robot;
                    seqName = "Transform";
                    e.AddMovementSequence(GetCopyOfMoveSequence(seqName));
                }

                // Random chooses LeftRight or RightLeft with equal odds.
                if (pattern == EnemyAttackPattern.Random)
                    pattern = UnityEngine.Random.Range(0, 2) == 0 ? EnemyAttackPattern.LeftRight : EnemyAttackPattern.RightLeft;

                // Example: LeftRight with a Car start gives LeftRight_Robot; a Fist weapon
                // replaces that with Charge_Robot whatever the pattern.
                seqName = pattern.ToString() + "_" + startForm.ToString(); 
                if(rangedWeapon == EnemyWeaponType.Fist)
                    seqName = "Charge_Robot";
                
                moveseq = GetCopyOfMoveSequence(seqName);
                e.AddMovementSequence(moveseq);
                // The base pattern is renamed after it is added: Move_Robot for robot starts,
                // Move_Alt for the others.
                if (startForm == EnemyStartingForm.Robot)
                {
                    moveseq.name = "Move_Robot";
                }
                else
                {
                    moveseq.name = "Move_Alt";
                }

                if (pattern == EnemyAttackPattern.Stationary)
                {
                    // add a separate movement pattern (flip around and wait)
                    seqName = "StationaryOnLeft";
                    moveseq = GetCopyOfMoveSequence(seqName);
                    e.AddMovementSequence(moveseq);
                    e.EnableMoveEvent("StationaryOnLeft");
                }
                
                // exit patterns
                seqName = "Escape_Robot";
                moveseq = GetCopyOfMoveSequence(seqName);
                e.AddMovementSequence(moveseq);

                // A non-robot start with a positive FlyerDuration switches to robot form: the
                // Transform sequence is added, the AltToRobot timer is set to FlyerDuration, and a
                // pattern_Robot sequence, also named Move_Robot, follows.
                if (startForm != EnemyStartingForm.Robot && enemy.FlyerDuration > 0.0)
                {
                    seqName = "Transform";
                    e.AddMovementSequence(GetCopyOfMoveSequence(seqName));
                    MoveEventTimer ev = e.EnableMoveEvent("AltToRobot") as MoveEventTimer;
                    ev.time = enemy.FlyerDuration;

                    seqName = pattern.ToString() + "_Robot"; 
                    moveseq = GetCopyOfMoveSequence(seqName);
                    e.AddMovementSequence(moveseq);
                    moveseq.name = "Move_Robot";
                }
                
                // add any weaponish movement thingers if it's supposed to have a weapon
                if (rangedWeapon != EnemyWeaponType.None)
                {
                    moveseq = GetCopyOfMoveSequence("Melee");
                    e.AddMovementSequence(moveseq);
                    e.EnableMoveEventFamily("Melee");
                }

                if (enemy.KeepDistance)
                {
                    // add keep distance move sequence
                    moveseq = GetCopyOfMoveSequence("KeepDistance1");
                    // For Center and Behind entrances, the second action's z target becomes
                    // keepDistance relative to the target.
                    if (entrance == EnemyEntrance.Center || entrance == EnemyEntrance.Behind)
                    {
                        moveseq.moveActions[1].zPosition.relativeTo = Relation.Target;
                        moveseq.moveActions[1].zPosition.value = keepDistance;
                    }
                    e.AddMovementSequence(moveseq);
                    moveseq = GetCopyOfMoveSequence("KeepDistance2");
                    e.AddMovementSequence(moveseq);
                    e.EnableMoveEventFamily("KeepDistance");
                }

                if (enemy.Reenter)
                {
                    // add Re-Enter move sequence
                    moveseq = GetCopyOfMoveSequence("Re-Enter");
                    // The fourth action gets the keepDistance z target, so the Re-Enter template
                    // needs at least four actions.
                    moveseq.moveActions[3].zPosition.value = keepDistance;
                    e.AddMovementSequence(moveseq);
                    e.EnableMoveEventFamily("Re-Enter");
                }

                if (enemy.DartAhead)
                {
                    // add Dart Ahead move sequence
                    moveseq = GetCopyOfMoveSequence("DartAhead_FromBehind");
                    e.AddMovementSequence(moveseq);
                    moveseq = GetCopyOfMoveSequence("DartAhead");
                    moveseq.moveActions[0].zPosition.value = keepDistance;
                    e.AddMovementSequence(moveseq);
                    e.EnableMoveEventFamily("DartAhead");

                    MoveEventTimer start = e.EnableMoveEvent("DartAhead") as MoveEventTimer;
                    // Example: LengthOfAttack 2 and WarningDuration 1 give a 3-second DartAhead
                    // timer; DartAhead_Done is timed by FrequencyOfAttack.
                    start.time = (float)enemy.LengthOfAttack + (float)enemy.WarningDuration;

                    MoveEventTimer end = e.EnableMoveEvent("DartAhead_Done") as MoveEventTimer;
                    end.time = (float)enemy.FrequencyOfAttack;
                }

                // A positive lifetime adds a timed exit: a flyer with FlyerDuration 0 uses
                // Escape_Flyer and every other enemy ChargeEscape, each with its timer set to Ltv.
                if (enemy.Ltv > 0)
                {
                    if (startForm == EnemyStartingForm.Flyer && enemy.FlyerDuration == 0)
                    {
                        seqName = "Escape_Flyer";
                        moveseq = GetCopyOfMoveSequence(seqName);
                        e.AddMovementSequence(moveseq);
                        MoveEventTimer ev = e.EnableMoveEvent("Escape_Flyer") as MoveEventTimer;
                        ev.time = enemy.Ltv;
                    }
                    else
                    {
                        seqName = "ChargeEscape";
                        moveseq = GetCopyOfMoveSequence(seqName);
                        e.AddMovementSequence(moveseq);
                        MoveEventTimer ev = e.EnableMoveEvent("ChargeEscape") as MoveEventTimer;
                        ev.time = enemy.Ltv;
                    }
                }

                // get hit & hit other enemy
                e.AddMovementSequence(GetCopyOfMoveSequence("GotHit"));
                e.EnableMoveEvent("GotHit");
                e.EnableMoveEvent("HitOtherEnemy");
            }
            
            // setup ranged weapon
            if (rangedWeapon != EnemyWeaponType.Fist && rangedWeapon != EnemyWeaponType.None)
            {
                foreach (CharacterFormInfo form in e.characterForms)
                {
                    if (form.form == CharacterForm.Robot)
                    {
                        EnemyWeaponRanged weapon = CreateRangedWeapon(form, rangedWeapon);
                        if (pattern == EnemyAttackPattern.Stationary)
                        {
                            weapon.turnWhenNotFiring = false;
                        }
                    }

                    // also include an alt weapon for flying dudes
                    if (enemy.InitialMode == "Flyer" && form.form == CharacterForm.Alt)
                        CreateRangedWeapon(form, rangedWeapon);
                }
            }
            
            // Receives both the enemy record and the boss record, which stays blank for
            // non-bosses.
            e.UpdateCombatParameters(enemy, bossInfo);

            // set enemy to created state
            enemyObj.SetActive(false);
            // Stays inactive until TryToSpawnEnemy activates it at a spawn point.
            enemiesToSpawn.Add(e);
        }
    }

    /// <summary>
    /// Instantiates the first weaponPrefabs entry of the given type, attaches it to the form and
    /// returns its EnemyWeaponRanged component. None returns null without creating anything.
    /// </summary>
    private EnemyWeaponRanged CreateRangedWeapon(CharacterFormInfo formInfo, EnemyWeaponType weaponType)
    {
        if (weaponType == EnemyWeaponType.None)
            return null;

        GameObject weaponPrefab = null;
        foreach (EnemyWeaponPrefab entry in weaponPrefabs)
        {
            if (entry.weaponType == weaponType)
            {
                weaponPrefab = entry.prefab;
                break;
            }
        }

        if (weaponPrefab == null)
        {
            Debug.LogError("Could not find enemy weapon prefab for " + weaponType.ToString() + " - check 'Weapon Prefabs' in EnemySpawner object");
        }

        GameObject weaponObj = Instantiate(weaponPrefab) as GameObject;
        formInfo.AttachWeaponObject(weaponObj);

        return weaponObj.GetComponent<EnemyWeaponRanged>();
    }

    /// <summary>
    /// Searches by name; when no sequence matches, it logs an error and returns false, and the
    /// caller then adds no entrance.
    /// </summary>
    private bool EntranceMoveSequenceExists(string name)
    {
        foreach (EntranceMoveSequence seq in moveEntrances)
        {
            if (seq.name == name)
                return true;
        }

        Debug.LogError("Could not find entrance move sequence named '" + name + "'");
        return false;
    }

    /// <summary>
    /// Returns a deep copy of the first template with the name, so edits for one enemy stay off the
    /// shared template. When no template matches, it logs an error and returns null.
    /// </summary>
    private MoveSequence GetCopyOfMoveSequence(string name)
    {
        MoveSequence seq = null;

        foreach (MoveSequence srcSeq in movePatterns)
        {
            if (srcSeq.name == name)
            {
                seq = MoveSequence.DeepCopy(srcSeq);
                break;
            }
        }

        if (seq == null)
            Debug.LogError("Could not find move sequence named '" + name + "'");

        return seq;
    }
    
    /// <summary>
    /// Asks the enemy for spawn points that suit it and tries a random one; with none, nothing
    /// happens this frame. The object is activated before SpawnEnemy and deactivated again on
    /// failure, leaving the enemy waiting and the timer unchanged. On success the enemy moves to
    /// activeEnemies, lastEnemyId is recorded, the wait is set to its nextSpawnDelay, and a boss is
    /// reported to a MinigameSceneController found in this object's parents.
    /// </summary>
    private void TryToSpawnEnemy(Enemy enemy)
    {
        List<EnemySpawnPoint> validPoints = enemy.GetValidSpawnPoints(moveEntrances);

        if (validPoints.Count > 0)
        {
            // spawn at a random point out of the valid ones...
            EnemySpawnPoint point = validPoints[UnityEngine.Random.Range(0, validPoints.Count)];
            enemy.gameObject.SetActive(true);
            if (point.SpawnEnemy(enemy, moveEntrances))
            {
                lastEnemyId = enemy.Id;
                
                enemiesToSpawn.Remove(enemy);
                activeEnemies.Add(enemy);
                
                timeToNextEnemySpawn = enemy.nextSpawnDelay;

                // trigger boss encounter if this enemy is a boss
                if (enemy.IsBoss())
                {
                    MinigameSceneController minigame = Utilities.GetComponentInParents<MinigameSceneController>(this.transform);
                    if (minigame != null)
                        minigame.BossEncountered(enemy);
                }
            }
            else
            {
                enemy.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Kills active enemies more than killDistance behind the player on z, and unbounded movers
    /// only beyond ten times that. Example: with killDistance 20 and the player at z 100, a normal
    /// enemy at z 79 dies (21 &gt; 20), but an unbounded one dies only below z -100.
    /// </summary>
    private void KillLaggards()
    {
        for (int i = 0; i < activeEnemies.Count; i++)
        {
            Enemy enemy = activeEnemies[i];
            float killDistance = this.killDistance;
            if (enemy.IsMoveUnbounded())
                killDistance *= 10;

            if (playerController.transform.position.z - enemy.transform.position.z > killDistance)
            {
                if(enemy.IsMoveUnbounded())
                    Debug.LogWarning("Killing unbounded enemy");

                KillEnemy(enemy);
                // Stepping back keeps the next entry from being skipped when the kill removes this
                // one from activeEnemies, as NotifyEnemyDeath does.
                i--;
            }
        }
    }

    /// <summary>
    /// Removal from activeEnemies and the return to the pool happen in NotifyEnemyDeath, not here.
    /// </summary>
    public void KillEnemy(Enemy enemy)
    {
        enemy.Die();
    }

    /// <summary>
    /// Removes the enemy from activeEnemies and stores it back in the pool for later groups; a boss
    /// also triggers BossGone on a MinigameSceneController found in this object's parents.
    /// </summary>
    public void NotifyEnemyDeath(Enemy enemy)
    {
        activeEnemies.Remove(enemy);
        enemyCache.Store<Enemy>(enemy);

        // notify boss death if this enemy was a boss
        if (enemy.IsBoss())
        {
            MinigameSceneController minigame = Utilities.GetComponentInParents<MinigameSceneController>(this.transform);
            if (minigame != null)
                minigame.BossGone();
        }
    }

    #endregion
}
