/*
 * Sets up one arena level: it finds the spawn points and light anchor among its children,
 * optionally mirrors the level, and runs the sudden-death hazards. Init is called from outside and
 * fills the delay table and spawn data. Start runs later and decides the sudden-death types,
 * taking them from an active mission override if there is one, then adds one component per type
 * and creates the light at the anchor Init found. After that, callers drive hazards through
 * TryActivateSuddenDeath with a countdown value. Retract, Stop and Reset clear the active set so
 * hazards can fire again. GetFreeSpawnPositions and those three calls loop over the components
 * built in Start, so Start must have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

public class Arena : MonoBehaviour
{
    public int id = -1;
    public string nameKey = string.Empty;
    public Utils.LevelTheme theme;
    public Utils.LevelType type;

    /// <summary>
    /// The inspector default has one slot. Start replaces this array when an active mission
    /// supplies its own list, and each entry gets its own component.
    /// </summary>
    public Utils.SuddenDeathType[] suddenDeathTypes = new Utils.SuddenDeathType[1]; 
    public Utils.GroundType groundType;
    public SuddenDeathWater.WaterType suddenDeathWaterType;
    public bool overrideSuddenDeathTime;
    /// <summary>
    /// Extra time per hazard type, added to the countdown in TryActivateSuddenDeath. Init copies
    /// these into _suddenDeathDelays, so each type may appear at most once: Dictionary.Add throws
    /// on a repeated key, and a second Init call would throw too.
    /// </summary>
    public SuddenDeathDelay[] suddenDeathDelays;

    public Utils.LevelMirroringType mirroringType;
    public bool allowedInMultiplayer = false;

    public float minWaterHeight = Utils.GlobalConstants.DefaultMinWaterLevel;

    public float maxWaterHeight = Utils.GlobalConstants.DefaultMaxWaterLevel;
    public float suddenDeathTime = 10.0f;
    public Utils.UnlockedBy unlockedBy;
    public bool allowedInKothMode = true;
    public int aiMinDifficulty = 1;

    public Utils.LevelCameraPosition cameraPosition;

    /// <summary>
    /// Types already invoked. TryActivateSuddenDeath skips them, and Retract, Stop and Reset empty
    /// this list so the types can be triggered again.
    /// </summary>
    private List<Utils.SuddenDeathType> _activeSuddenDeaths = new List<Utils.SuddenDeathType>();

    private Dictionary<Utils.SuddenDeathType, float> _suddenDeathDelays = new Dictionary<Utils.SuddenDeathType, float>();
 
    public bool allowSpawningAbovePlayer;

    private List<Vector3> _spawnPositions = new List<Vector3>();

    private Transform _spawn1;
    private Transform _spawn2;
    /// <summary>
    /// Stays at the origin unless Init finds a child whose name starts with LightSpawn. Start uses
    /// it to place the light.
    /// </summary>
    Vector3 _lightSpawnPosition = new Vector3(0, 0, 0);

	public GameObject lightPrefab;

    private ISuddenDeath[] _suddenDeaths;
    private GameObject lightObj;

    private bool _suddenDeathAlarmPlayed;
    private BaseScene _baseScene;

    public Vector3 SpawnPositionP1
    {
        get { return _spawn1.transform.position; }
        private set { }
    }

    public Vector3 SpawnPositionP2
    {
        get { return _spawn2.transform.position; }
        private set { }
    }

    public void Init()
    {
        foreach (SuddenDeathDelay sdt in suddenDeathDelays)
        {
            _suddenDeathDelays.Add(sdt.suddenDeathType, sdt.delay);
        }

        _baseScene = FindObjectOfType<BaseScene>();

        // Mirroring is applied only when NetworkClient.active is false, that is, when no network
        // client is running.
        if (_baseScene.LevelMirrored && 
            mirroringType == Utils.LevelMirroringType.Rotate)
        {
            if (!NetworkClient.active)
            { //not in network game at all
                MirrorLevelByRotation();
            }
        }
          
        foreach (Transform child in transform)
        {
            // Children are matched by name. Spawn1 and Spawn2 become the two player spawns, any
            // other name starting with Spawn is an extra spawn point, and all three kinds are
            // collected into _spawnPositions. LightSpawn does not start with Spawn, so it still
            // reaches its own branch.
            if (child.name.Equals("Spawn1"))
            {
                _spawn1 = child;
                _spawnPositions.Add(child.transform.position);
            }
            else if (child.name.Equals("Spawn2"))
            {
                _spawn2 = child;
                _spawnPositions.Add(child.transform.position);
            }
            else if (child.name.StartsWith("Spawn"))
            {
                _spawnPositions.Add(child.transform.position);
            }
            else if (child.name.StartsWith("LightSpawn"))
            {
                _lightSpawnPosition = child.position;
            }
        }

        // Swaps the two player spawn transforms after the rotation. SpawnPositionP1 and
        // SpawnPositionP2 read these transforms, so each now returns the other's position, while
        // _spawnPositions keeps the values collected before the swap.
        if (_baseScene.LevelMirrored && 
            mirroringType == Utils.LevelMirroringType.Rotate &&
            !NetworkClient.active)
        {
            //switch spawns
            Vector3 tempHolder = _spawn1.position;
            _spawn1.position = _spawn2.position;
            _spawn2.position = tempHolder;
        }


    }

    void Awake()
    {
    }

    void Start()
    {
        Serializer.Mission currentMission = GameManager.Instance.currentMission;
        // Every link in the chain is checked because a mission can exist without being active, and
        // an override can exist without its own sudden-death list.
        if (currentMission != null
            && currentMission.active
            && currentMission.roundSettingsOverride != null
            && currentMission.roundSettingsOverride.suddenDeathTypes != null)
        {
            // The array is sized to the mission's list, and each string is mapped to its enum
            // value in the same position.
            suddenDeathTypes = new Utils.SuddenDeathType[currentMission.roundSettingsOverride.suddenDeathTypes.Count];
            int counter = 0;
            Debug.Log("Mission is active, " + currentMission.roundSettingsOverride.suddenDeathTypes.Count + " sudden death types");
            foreach (string type in currentMission.roundSettingsOverride.suddenDeathTypes)
            {
                Debug.Log("Found sudden death type: " + type);
                switch (type)
                {
                    case "water":
                        suddenDeathTypes[counter] = Utils.SuddenDeathType.Water;
                        break;
                    case "staticwater":
                        suddenDeathTypes[counter] = Utils.SuddenDeathType.StaticWater;
                        break;
                    case "asteroids":
                        suddenDeathTypes[counter] = Utils.SuddenDeathType.Asteroids;
                        break;
                    case "spikes":
                        suddenDeathTypes[counter] = Utils.SuddenDeathType.Spikes;
                        break;
                    case "volcano":
                        suddenDeathTypes[counter] = Utils.SuddenDeathType.Volcano;
                        break;
                    case "cows":
                        suddenDeathTypes[counter] = Utils.SuddenDeathType.Cows;
                        break;
                }
                counter++;
            }
        }

        // Builds one ISuddenDeath per configured type, in the same order as suddenDeathTypes.
        _suddenDeaths = new ISuddenDeath[suddenDeathTypes.Length];
        for (int i = 0; i < suddenDeathTypes.Length; i++)
        {
            Debug.Log("Add sudden death " + suddenDeathTypes[i]);
            _suddenDeaths[i] = AddSuddenDeath(suddenDeathTypes[i]);
        }

        // The light is created only when the device can handle normal maps. It is parented to the
        // arena so it moves with it.
        if (GameManager.Instance.DeviceCanHandleNormalMaps())
        {
            //Environment setup
			if (lightPrefab != null)
			{
				lightObj = Instantiate(lightPrefab, _lightSpawnPosition,
        						Quaternion.identity);
			}
			else
			{
				lightObj = Instantiate(Resources.Load<GameObject>("Scene/SunLight"), _lightSpawnPosition,
        						Quaternion.identity);
			}
            lightObj.transform.parent = transform;
        }

    }

    public void MirrorLevelByRotation()
    {
        // This (axis, angle) overload takes radians, so Mathf.PI turns the arena half a turn about
        // the vertical axis through its own position. Negating the light's z keeps it in line with
        // the rotated level.
        transform.RotateAround(Vector3.up, Mathf.PI);
        if (lightObj != null )
        {
            Vector3 tempPos = lightObj.transform.position;
            lightObj.transform.position = new Vector3(tempPos.x, tempPos.y, -tempPos.z);
        }
    }

    //Used to update background, environment etc
    public Utils.LevelTheme GetLevelType()
    {
        return theme;
    }

    /// <summary>
    /// Returns the types started by this call. Each type fires once the countdown plus its delay
    /// reaches zero or below. For example, with suddenDeathTimer -2, Spikes with a delay of 3 gives
    /// 1 and waits, while Water with no delay gives -2 and fires.
    /// </summary>
    public List<Utils.SuddenDeathType> TryActivateSuddenDeath(float suddenDeathTimer)
    {
        List<Utils.SuddenDeathType> initiatedSuddenDeaths = new List<Utils.SuddenDeathType>();
        foreach (Utils.SuddenDeathType type in suddenDeathTypes)
        {
            if (_activeSuddenDeaths.Contains(type))
            {
                continue;
            }

            float timer = suddenDeathTimer; 
            if (_suddenDeathDelays.ContainsKey(type))
            {
                float delay = 0.0f;
                _suddenDeathDelays.TryGetValue(type, out delay);

                timer += delay;
            }
            
            if (timer <= 0.0f)
            {
                // Only the first activation plays the alarm. No method here resets this flag.
                if (!_suddenDeathAlarmPlayed)
                {
                    SingletonBase<AudioManager>.Instance.FXPlayOneShot("alarm3");
                    _suddenDeathAlarmPlayed = true;
                }

                ActivateSuddenDeath(type);
                initiatedSuddenDeaths.Add(type);
            }
        }

        return initiatedSuddenDeaths;
    }

    public void ActivateSuddenDeath(Utils.SuddenDeathType type)
    {
        // Returns early before Start has built the components.
        if (_suddenDeaths == null)
        {
			return;
        }
        Debug.Log("Activate sudden death");
        foreach (ISuddenDeath suddenDeath in _suddenDeaths)
        {
            // Invokes only the first component of the matching type, and only then marks that type
            // active.
            if (suddenDeath.GetSuddenDeathType().Equals(type))
            {
                suddenDeath.Invoke();
                _activeSuddenDeaths.Add(type);
                break;
            }
        }
    }

    /// <summary>
    /// Forwards the retract to every component, whatever its state, then forgets which types were
    /// active.
    /// </summary>
    public void RetractSuddenDeath(bool fastRetract)
    {
		foreach (ISuddenDeath suddenDeath in _suddenDeaths)
		{
			suddenDeath.Retract(fastRetract);
		}
        _activeSuddenDeaths.Clear();
    }

    public void StopSuddenDeath()
    {
        foreach (ISuddenDeath suddenDeath in _suddenDeaths)
        {
            suddenDeath.Stop();
        }
        _activeSuddenDeaths.Clear();
    }

    public void ResetSuddenDeath()
    {
        foreach (ISuddenDeath suddenDeath in _suddenDeaths)
        {
            suddenDeath.Reset();
        }
        _activeSuddenDeaths.Clear();
    }

    public List<Vector3> GetFreeSpawnPositions()
    {
        // Works on a copy so the stored spawn list is not changed. Each hazard filters the output
        // of the one before it.
        List<Vector3> freeSpawnPositions = new List<Vector3>(_spawnPositions);
        foreach (ISuddenDeath suddenDeath in _suddenDeaths)
        {
            freeSpawnPositions = suddenDeath.GetFreeSpawnPositions(freeSpawnPositions);
        }

        return freeSpawnPositions;
    }

    /// <summary>
    /// Water and StaticWater both use SuddenDeathWater, and the static one is flagged. Any type
    /// without a case logs an error and falls back to a water component.
    /// </summary>
    private ISuddenDeath AddSuddenDeath(Utils.SuddenDeathType type)
    {
        switch (type)
        {
            case Utils.SuddenDeathType.Water:
                return gameObject.AddComponent<SuddenDeathWater>();
            case Utils.SuddenDeathType.Asteroids:
                gameObject.AddComponent<SuddenDeathAsteroids>();
                return GetComponent<SuddenDeathAsteroids>();
            case Utils.SuddenDeathType.Spikes:
                gameObject.AddComponent<SuddenDeathSpikes>();
                return GetComponent<SuddenDeathSpikes>();
            case Utils.SuddenDeathType.StaticWater:
                SuddenDeathWater staticWater = gameObject.AddComponent<SuddenDeathWater>();
                staticWater.isStatic = true;
                return staticWater;
            case Utils.SuddenDeathType.Volcano:
                gameObject.AddComponent<SuddenDeathVolcano>();
                return GetComponent<SuddenDeathVolcano>();
            case Utils.SuddenDeathType.Cows:
                gameObject.AddComponent<SuddenDeathCows>();
                return GetComponent<SuddenDeathCows>();
			default :
                Debug.LogError("Unsupported SuddenDeath Type: "+type);
                Debug.LogError("Adding water instead..");
                gameObject.AddComponent<SuddenDeathWater>();
                return GetComponent<SuddenDeathWater>();

        }
    }

    /// <summary>
    /// Turns off decorative children for lighter rendering. Transform.Find returns null when a
    /// child is missing, so ForegroundClouds, and SnowFlake on Icehockey arenas, must exist.
    /// </summary>
    public void LightWeight()
    {
        gameObject.transform.Find("ForegroundClouds").gameObject.SetActive(false);
        if (theme == Utils.LevelTheme.Icehockey)
        {
            gameObject.transform.Find("SnowFlake").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Serializable so delay pairs can be set in the inspector through suddenDeathDelays.
    /// </summary>
    [Serializable]
    public class SuddenDeathDelay
    {
        public Utils.SuddenDeathType suddenDeathType;
        public float delay;
    }
}
