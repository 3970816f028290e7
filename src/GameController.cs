/*
 * Runs one match of a road-crossing race. It spawns the player chicken and the bot chickens, lays
 * out lane and safe-area tiles along x with car spawners on every lane, and handles deaths, level
 * completion and ranking queries. Start calls Init, which creates the player, builds the road and
 * then adds the bots, and then calls Reset, which keeps play paused until the StartCounter's
 * CountFinished event clears Pause. The player is always the first entry of _chickens, and the
 * ranking and avatar methods rely on that.
 */
using System;
using System.Collections.Generic;
using ChickenRoad;
using ChickenRoad.Const;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Firebase;
using Firebase.Analytics;
using System.Linq;
using System.Xml.Serialization;

public class GameController : MonoBehaviour
{
    [SerializeField] private RoadController _roadController;
    [SerializeField] private StartCounter _startCounter;
    [SerializeField] private UiController _ui;
    [SerializeField] private CameraController _camera;
    [SerializeField] private GameObject _chickenPrefab;
    [SerializeField] private GameObject _chickenGravePrefab;
    [SerializeField] private GameObject _avatarScene;
    [SerializeField]
    PlayerInformation playerInformation;

    /// <summary>
    /// Assigned in Start rather than Awake, so other scripts can reach this instance only after its
    /// Start has run.
    /// </summary>
    public static GameController Instance { get; private set; }
    public bool Pause { get; set; }

    /// <summary>
    /// Holds the player first and then the bots in spawn order; entries are never removed, and dead
    /// chickens are only flagged and deactivated.
    /// </summary>
    List<ChickenMover> _chickens = new List<ChickenMover>();
    List<CarMover> _cars = new List<CarMover>();
    public List<CarMover> Cars { get { return _cars; } }

    /// <summary>
    /// Lane direction sign. It flips after each safe area, so consecutive road groups get opposite
    /// traffic, and CreateCarSpawner uses it for the spawn side and, negated, for the car
    /// direction.
    /// </summary>
    int _dir = -1;

    public List<Chicken> ChickedData { get { return playerInformation.characterClass.availableChikens; } }
    /// <summary>
    /// Holds the start roadside position, each safe-area centre and then the end roadside, which
    /// makes RoadLength + 1 entries once GenerateRoad has run.
    /// </summary>
    public List<Vector3> WaypointsArray;
    
    private GameObject _carSpawnPoint;
    /// <summary>
    /// Not a 2D point: x holds the start roadside's x and y holds the end roadside's x, so together
    /// they give the level's extent along x.
    /// </summary>
    public Vector2 LevelBounds;
    public int CurrentLevelGoal;
    /// <summary>
    /// The last baby skin placed by GenerateRoad; OnNextLevel passes it to AddBabySaved.
    /// </summary>
    private GameObject thisLevelBaby;

    private void Start()
    {
        Instance = this;

        _startCounter.CountFinished.AddListener(OnCountFinished);

        // Init must come before Reset, because Reset resets every chicken in the list that Init
        // fills.
        Init();

        Reset();
    }

    #region Player Positions
    public int GetPlayerPos()
    {
        // Ranks the chickens by Standing, highest first, and returns the player's place counting
        // from 1: with two chickens standing ahead, the result is 3.
        var l = _chickens.OrderByDescending(n => n.Standing).ToList();
        return (l.IndexOf(_chickens.First()) + 1);
    }

    //for statistics when player win
    public int GetPlayerRoadsCrossed()
    {
        // Example: a Score of 3.7 gives Floor(2.7) = 2.
        return (int)Mathf.Floor(_chickens.First().Score - 1);
    }

    public int GetAliveChickens()
    {
        return _chickens.Count(n => n.Alive);
    }

    public int GetFinalPlayerPos()
    {
        // Ranks only the dead chickens by Score, best first, and places all of them behind every
        // living one: with 2 alive and the player best among the dead, the result is 1 + 2 = 3. If
        // the player is still alive, IndexOf returns -1, so the result is just the alive count.
        var l = _chickens.Where(n => n.Alive == false).OrderByDescending(n => n.Score).ToList();
        return (l.IndexOf(_chickens.First()) + 1)+_chickens.Count(n => n.Alive);
    }

    public int GetTotalChickens()
    {
        return _chickens.Count;
    }


    #endregion Player Positions
    internal float GetBotControlDelay()
    {
        // Bot reaction delay, drawn afresh on each call from the current league's BotStupidityMin
        // to BotStupidityMax range.
        return UnityEngine.Random.Range(Settings.Instance.LeagueInfo[Player.Instance.League].BotStupidityMin, Settings.Instance.LeagueInfo[Player.Instance.League].BotStupidityMax);
    }

    private void Init()
    {
        //create player

        var chickenPrefab = Instantiate(_chickenPrefab);
        // The player is added first, and every First() lookup in this class depends on that.
        _chickens.Add(chickenPrefab.AddComponent<ChickenMoverPlayer>());
        // Player collisions go to OnPlayerDead, while bot collisions go to OnChickenDead.
        _chickens.Last().OnCarCollision = () => OnPlayerDead();
        _chickens.Last()._cameraController = _camera;
        _camera.Follow.Target = chickenPrefab;
        _chickens.Last().OnInit();


        _chickens.Last().isPlayer = true;
        _chickens.Last().Name = "";

        // Clears any speed boost carried over from an earlier level.
        Settings.Instance.PlayerSpeedBoost = 1;
        // Reparents the scene's BoosterSpawn object onto the player so it moves with the chicken,
        // then turns it -90 degrees about y.
        GameObject b =GameObject.Find("BoosterSpawn");
        b.transform.parent = chickenPrefab.transform;
        b.transform.Rotate(new Vector3(0, -90, 0));

        // Must run before any bot exists, because GenerateRoad reads _chickens.Last() as the
        // player and finds the player by the name Chicken(Clone).
        GenerateRoad();

        //create bots
        var leagueInfo = Settings.Instance.LeagueInfo[Player.Instance.League];

        // Starts at 1 because the player fills one slot, so the match holds MatchMakedPlayers
        // chickens in all.
        for (int i = 1; i < Settings.Instance.MatchMakedPlayers; i++)
        {
            var chicken = Instantiate(_chickenPrefab);
            ChickenMoverBot cmb= chicken.AddComponent<ChickenMoverBot>();
            _chickens.Add(cmb );

            cmb.CreateAvatar(Helper.Random(Settings.Instance.BotAvatars), false);
            // Places bots alternately on either side of the player along z, SpawnDist apart. List
            // counts 2, 3, 4 and 5 give offsets of +1, -1, +2 and -2 times SpawnDist, because
            // integer division truncates -3/2 to -1.
            cmb.transform.position = _chickens.First().transform.position + new Vector3(0, 0, leagueInfo.SpawnDist * ( (_chickens.Count % 2 == 0) ? _chickens.Count / 2 : -_chickens.Count / 2));
            cmb.OnInit();
            // cmb is a new variable on each pass, so each lambda reports its own bot.
            cmb.OnCarCollision = () => { OnChickenDead(cmb); };
            cmb.Name = NameGenerator.Generate();

           //Hide Bot Chickens Model so big crowds in league battle will not lag game
            if(_chickens.Count > Settings.Instance.MaximumVisibleBots)
            {
                HideBotModel(cmb.gameObject);
            }

        }
    }

    /// <summary>
    /// Creates one CarSpawner for each child of the lane's CarSpawnPoints, parents it to the lane
    /// and copies the scatter, spawn-time and speed limits from the lane's LanePrefs.
    /// </summary>
    private void CreateCarSpawner(GameObject lane)
    {
        LanePrefs lp = lane.GetComponent<LanePrefs>();

        Transform carSpawnPointsHolder = lane.transform.Find("CarSpawnPoints");
        for (int i = 0; i < carSpawnPointsHolder.transform.childCount; i++)
        {
            // This field is overwritten for each spawner, so afterwards it refers only to the last
            // one made.
            _carSpawnPoint = new GameObject("carSpawner");
            _carSpawnPoint.transform.parent = lane.gameObject.transform;
            // Setting the world position to zero after parenting means the spawner's x below comes
            // only from the spawn point's world x.
            _carSpawnPoint.transform.position = Vector3.zero;



            float spawnX = _carSpawnPoint.transform.position.x+carSpawnPointsHolder.transform.GetChild(i).position.x;
            // Spawners sit 120 units out along z on the side given by _dir: at -120 when _dir is
            // -1 and at +120 when it is 1.
            _carSpawnPoint.transform.position = new Vector3(spawnX, _carSpawnPoint.transform.position.y, _carSpawnPoint.transform.position.z + (120 * _dir));

            _carSpawnPoint.AddComponent<CarSpawner>();
            CarSpawner cs = _carSpawnPoint.GetComponent<CarSpawner>();
            // Cars travel away from their spawn side: _dir -1 gives (Direction)1, and _dir 1 gives
            // (Direction)-1.
            cs._direction=(Direction)(_dir * -1);
            cs.CarSpawnScatter = lp.CarScatter;
            cs.MinTime = lp.MinSpawnTime;
            cs.MaxTime = lp.MaxSpawnTime;
            cs.MinSpeed = lp.MinCarSpeed;
            cs.MaxSpeed = lp.MaxCarSpeed;

        }
    }

    private void GenerateRoad()
    {
        // Levels in Settings are numbered from 1, so level 1 maps to index 0.
        int levelStartingPoint = Settings.Instance._curentLevel-1;

        string setting="";
        int settingID=0;

        // Past the last defined level, road length and lane counts come from the last level, but
        // the visual setting is drawn at random from all levels. With 5 levels, level 8 uses index
        // 4 and a random setting.
        if (levelStartingPoint > Settings.Instance.Levels.Count - 1)
        {
            levelStartingPoint = Settings.Instance.Levels.Count - 1;
            setting= Settings.Instance.Levels[UnityEngine.Random.Range(0, Settings.Instance.Levels.Count)].Setting;
        }
        else
        {
            setting = Settings.Instance.Levels[levelStartingPoint].Setting;
        }

        // Keeps the last RoadSet whose name matches; if none matches, settingID stays 0.
        for (int i = 0; i < Settings.Instance.RoadSets.Count; i++)
        {
            if (Settings.Instance.RoadSets[i].SettingName == setting)
            {
                settingID = i;
            }
        }

        this.CurrentLevelGoal = Settings.Instance.Levels[levelStartingPoint].RoadLength;


        // The player's position anchors the whole layout, and every tile is placed at its y and z
        // along +x.
        Vector3 step = _chickens.Last().transform.position;
        WaypointsArray = new List<Vector3>();
        WaypointsArray.Add(step);

        var startRoadside=Instantiate(Settings.Instance.RoadSets[settingID].RoadsideTile[UnityEngine.Random.Range(0, Settings.Instance.RoadSets[settingID].RoadsideTile.Count)], transform);
        startRoadside.transform.position = step;
        LevelBounds.x = startRoadside.transform.position.x;
        // The left grass ends up at the start x + 0.14 minus four roadside renderer widths: gLeft
        // subtracts two widths and the placement subtracts two more.
        float gLeft = startRoadside.transform.position.x + 0.14f - startRoadside.GetComponentInChildren<Renderer>().bounds.size.x * 2;
        Instantiate(Settings.Instance.RoadSets[settingID].GrassTile[UnityEngine.Random.Range(0, Settings.Instance.RoadSets[settingID].GrassTile.Count)], transform).transform.position = new Vector3(gLeft - startRoadside.GetComponentInChildren<Renderer>().bounds.size.x * 2, step.y, step.z);

        // rt tracks the right edge of the tiles laid so far. Each tile below is centred at rt plus
        // half its width, and rt then advances by that width so tiles butt together; the -0.01
        // makes the first lane overlap the roadside slightly.
        float rt = step.x + startRoadside.GetComponentInChildren<Renderer>().bounds.size.x / 2-0.01f;

        int minLanes = Settings.Instance.Levels[levelStartingPoint].MinLanes;
        int maxLanes = Settings.Instance.Levels[levelStartingPoint].MaxLanes;
        // Runs RoadLength times, one road group per pass, with a safe area between groups but none
        // after the last: a RoadLength of 3 gives road, safe, road, safe, road.
        for (int i = 1, l = Settings.Instance.Levels[levelStartingPoint].RoadLength+1; i < l; i++)
        {
            // Unity's integer Random.Range excludes its upper bound, so MinLanes 1 and MaxLanes 4
            // give 1 to 3 lanes; a result below 1 places no road tile on that pass.
            int nextLane = UnityEngine.Random.Range(minLanes, maxLanes);
            //spawn the road
            //1 up
            if (nextLane == 1)
            {
                //single road spawn
                var go = Instantiate(Settings.Instance.RoadSets[settingID].SingleLaneTile[UnityEngine.Random.Range(0, Settings.Instance.RoadSets[settingID].SingleLaneTile.Count)], transform);
                go.transform.position = new Vector3(rt + go.GetComponentInChildren<Renderer>().bounds.size.x / 2, step.y, step.z);
                rt = rt + go.GetComponentInChildren<Renderer>().bounds.size.x;
                CreateCarSpawner(go);
            }
            //2 up
            else if (nextLane == 2)
            {
                // Two lanes use a starting tile and an ending tile with no middle tile.
                var go = Instantiate(Settings.Instance.RoadSets[settingID].StartingLaneTile[UnityEngine.Random.Range(0, Settings.Instance.RoadSets[settingID].StartingLaneTile.Count)], transform);
                go.transform.position = new Vector3(rt + go.GetComponentInChildren<Renderer>().bounds.size.x / 2, step.y, step.z);
                rt = rt + go.GetComponentInChildren<Renderer>().bounds.size.x;
                CreateCarSpawner(go);
                go = Instantiate(Settings.Instance.RoadSets[settingID].EndingLaneTile[UnityEngine.Random.Range(0, Settings.Instance.RoadSets[settingID].EndingLaneTile.Count)], transform);
                go.transform.position = new Vector3(rt + go.GetComponentInChildren<Renderer>().bounds.size.x / 2, step.y, step.z);
                rt = rt + go.GetComponentInChildren<Renderer>().bounds.size.x;
                CreateCarSpawner(go);
            }
            //3 up
            else if (nextLane >= 3)
            {
                var go = Instantiate(Settings.Instance.RoadSets[settingID].StartingLaneTile[UnityEngine.Random.Range(0, Settings.Instance.RoadSets[settingID].StartingLaneTile.Count)], transform);
                go.transform.position = new Vector3(rt + go.GetComponentInChildren<Renderer>().bounds.size.x / 2, step.y, step.z);
                rt = rt + go.GetComponentInChildren<Renderer>().bounds.size.x;

                CreateCarSpawner(go);

                // Middle tiles fill the gap between the start and end tiles, giving nextLane - 2
                // of them; with 3 lanes that makes start, one middle and end.
                for (int j = 1; j < nextLane - 1; j++)
                {
                    go = Instantiate(Settings.Instance.RoadSets[settingID].MiddleLaneTile[UnityEngine.Random.Range(0,Settings.Instance.RoadSets[settingID].MiddleLaneTile.Count)], transform);
                    go.transform.position = new Vector3(rt + go.GetComponentInChildren<Renderer>().bounds.size.x / 2, step.y, step.z);
                    rt = rt + go.GetComponentInChildren<Renderer>().bounds.size.x;

                    CreateCarSpawner(go);
                }

                go = Instantiate(Settings.Instance.RoadSets[settingID].EndingLaneTile[UnityEngine.Random.Range(0, Settings.Instance.RoadSets[settingID].EndingLaneTile.Count)], transform);
                go.transform.position = new Vector3(rt + go.GetComponentInChildren<Renderer>().bounds.size.x / 2, step.y, step.z);
                rt = rt + go.GetComponentInChildren<Renderer>().bounds.size.x;

                CreateCarSpawner(go);


            }

            //spawn the safe area
            if (i < l-1)
            {
                var go = Instantiate(Settings.Instance.RoadSets[settingID].SafeAreaTile[UnityEngine.Random.Range(0, Settings.Instance.RoadSets[settingID].SafeAreaTile.Count)], transform);
                go.transform.position = new Vector3(rt + go.GetComponentInChildren<Renderer>().bounds.size.x / 2, step.y, step.z);
                rt = rt + go.GetComponentInChildren<Renderer>().bounds.size.x;
                // Flipping here gives every lane in one group the same traffic direction and the
                // next group the opposite one.
                _dir *= -1;
                WaypointsArray.Add(go.transform.position);
            }
        }


        var endRoadside=Instantiate(Settings.Instance.RoadSets[settingID].RoadsideTile[UnityEngine.Random.Range(0, Settings.Instance.RoadSets[settingID].RoadsideTile.Count)], transform);
        // Negating the x scale mirrors the roadside tile for the far end of the road.
        endRoadside.transform.localScale = new Vector3(-1 * endRoadside.transform.localScale.x, endRoadside.transform.localScale.y, endRoadside.transform.localScale.z);
        endRoadside.transform.position = new Vector3(rt - 0.01f + endRoadside.GetComponentInChildren<Renderer>().bounds.size.x / 2, step.y, step.z);
        LevelBounds.y = endRoadside.transform.position.x;
        // Babies are optional: only roadside tiles that have a BabiesGO child get them.
        Transform babiesHolder = endRoadside.transform.Find("BabiesGO");
        if (babiesHolder != null)
        {
            for (int b = 0; b < babiesHolder.transform.childCount; b++)
            {
                var skin= Settings.Instance.BabiesSkins[UnityEngine.Random.Range(0, Settings.Instance.BabiesSkins.Count)];
                // Each baby also gets a copy under avatar-scene child b + 1, because child 0 holds
                // the player avatar created below.
                var bb = Instantiate(skin, babiesHolder.transform.GetChild(b));
                bb.name = "Baby" + b;
                // Overwritten for each baby, so the last one placed is the one OnNextLevel
                // records.
                thisLevelBaby = skin;
                bb.transform.localScale *= Settings.Instance.BabiesSize;

                var bbRT = Instantiate(skin, _avatarScene.transform.GetChild(b + 1));
                bbRT.transform.localScale *= Settings.Instance.BabiesSize;
                bbRT.name = "BabyRT" + b;

            }
        }

        //main characrter
        var avatar = Instantiate(GameObject.Find("Chicken(Clone)"), _avatarScene.transform.GetChild(0));
        avatar.transform.position = _avatarScene.transform.GetChild(0).position;
        // Disabled so that the copy's ChickenMoverPlayer does not run as a second player.
        avatar.GetComponent<ChickenMoverPlayer>().enabled = false;


        WaypointsArray.Add(endRoadside.transform.position);

        //spawn end grass area
        
       float gRight = endRoadside.transform.position.x - 0.14f + endRoadside.GetComponentInChildren<Renderer>().bounds.size.x * 2 ;
        // Mirrors the left grass: the end x - 0.14 plus four roadside widths.
        Instantiate(Settings.Instance.RoadSets[settingID].GrassTile[UnityEngine.Random.Range(0, Settings.Instance.RoadSets[settingID].GrassTile.Count)], transform).transform.position = new Vector3(gRight + endRoadside.GetComponentInChildren<Renderer>().bounds.size.x * 2,step.y,step.z);

        

    }
    /// <summary>
    /// Hides a bot without deactivating it: the AvatarsGO child is turned off and the name label is
    /// made fully transparent, while the bot's root object stays active.
    /// </summary>
    private void HideBotModel(GameObject obj)
    {
        ChickenMover.getChildGameObject(obj, "AvatarsGO").SetActive(false);

        TMPro.TextMeshPro playerName = obj.GetComponentInChildren<TMPro.TextMeshPro>();
        Color tmpColor = playerName.color;
        tmpColor.a = 0f;
        playerName.color = tmpColor;
    }

    private void OnCountFinished()
    {
        Pause = false;
    }

    /// <summary>
    /// Plays the skin effect and gives the player a random booster skin, drawing again until the
    /// pick is neither the current booster skin nor the original one.
    /// </summary>
    public void ChangePlayerAvatarRND()
    {
        _chickens.First().SkinFX.Play();
        GameObject skin;
        do
        {
            skin = Settings.Instance.BoosterSkinAvatars[UnityEngine.Random.Range(0, Settings.Instance.BoosterSkinAvatars.Count)];
        } while (skin == Settings.Instance.bCurrentSkin || skin == Settings.Instance.bSkinOriginal);
        _chickens.First().CreateAvatar(skin, true);
        Settings.Instance.bCurrentSkin = skin;
    }
    public Transform GetPlayerChickenPos ()
    {
        return _chickens.First().transform;
    }
    public void RevertPlayerAvatar()
    {
        
        // Records the original skin as current as well, so ChangePlayerAvatarRND will not pick it
        // next.
        Settings.Instance.bCurrentSkin = Settings.Instance.bSkinOriginal;
        _chickens.First().CreateAvatar(Settings.Instance.bSkinOriginal, true);
    }

    /// <summary>
    /// Called when the player reaches the goal. It pauses play, clears the boost, advances the
    /// level and the match count, and records the level's baby before showing the complete screen.
    /// </summary>
    public void OnNextLevel()
    {
        Pause = true;
        Settings.Instance.PlayerSpeedBoost = 1;
        Settings.Instance._curentLevel++;
        Player.Instance.MatchesPlayed++;
        _chickens.First()._cameraController.FacePLayer();

        Settings.Instance.AddBabySaved(thisLevelBaby);

        //handling ui

        _ui.ShowCompleteUI();
    }

    private void OnPlayerDead()
    {
        // Ignores any further collisions after the first death.
        if (_chickens.First().Alive == false) return;
        Debug.Log("me dead");
        Pause = true;
        Player.Instance.MatchesPlayed++;
        Settings.Instance.PlayerSpeedBoost = 1;
        _chickens.First().Alive = false;
        _ui.AnimateDeath();
        Options.Instance.ShakeCamera();

        Instantiate(_chickenGravePrefab, transform).transform.position = _chickens.First().transform.position;
        _chickens.First().gameObject.SetActive(false);
    }

    private void OnChickenDead(ChickenMover c)
    {
        if (c.Name == "") return;
        // The log line needs the bot's name, so it is written before the name is cleared below.
        _ui.AddToLog( Settings.Instance.Message +" "+ c.Name);
        c.Alive = false;
        //avoiding calling onCarCollision more one time
        c.Name = "";
        //show chicken grave
        Instantiate(_chickenGravePrefab, transform).transform.position = c.transform.position;
        c.gameObject.SetActive(false);
    }
   

    /// <summary>
    /// Puts the match into its waiting state: it pauses, hides the UI, restarts the counter and
    /// resets the camera and every chicken, and play resumes only when the counter finishes.
    /// </summary>
    public void Reset()
    {
        Pause = true;
        _ui.Hide();
        _startCounter.Activate();
        _camera.Reset();
        foreach (var chicken in _chickens)
        {
            chicken.Reset();
        }
    }

    public CameraController Camera { get {return _camera; } }
   
}
