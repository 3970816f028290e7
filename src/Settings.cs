using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one game-wide settings object, kept across scene loads; a later copy destroys itself.
/// </summary>
public class Settings : MonoBehaviour
{
    [System.Serializable]
    public class Level
    {
        public int RoadLength = 2;
        public int MinLanes = 1;
        public int MaxLanes = 3;
        public string Setting = "Road";
    }

    [System.Serializable]
    public class RoadSet
    {
        public string SettingName = "Road";
        public List<GameObject> RoadsideTile = new List<GameObject>();
        public List<GameObject> GrassTile = new List<GameObject>();
        public List<GameObject> SingleLaneTile = new List<GameObject>();
        public List<GameObject> StartingLaneTile = new List<GameObject>();
        public List<GameObject> MiddleLaneTile = new List<GameObject>();
        public List<GameObject> EndingLaneTile = new List<GameObject>();
        public List<GameObject> SafeAreaTile = new List<GameObject>();
    }

    [System.Serializable]
    public class League
    {
        public float BotStupidityMin = 0.2f;
        public float BotStupidityMax = 0.6f;
        public float SpawnDist = 1;
        public int TotalChickeCount = 15;
    }

    public static Settings Instance { get; private set; }

    public List<Level> Levels = new List<Level>
    {
        new Level(),
        new Level { RoadLength = 3, MaxLanes = 4 },
        new Level { RoadLength = 4, MinLanes = 2, MaxLanes = 4 }
    };
    public List<RoadSet> RoadSets = new List<RoadSet>();
    public List<League> LeagueInfo = new List<League> { new League() };

    public float PlayerSpeed = 3.5f;
    public float BotSpeed = 3;
    public float PlayerSpeedBoost = 1;
    public float SpeedupBy = 1;
    public int InterstitialChance = 50;
    public float UpdatePeriod = 3;
    public int BoosterSpawnChance = 50;
    public float BoostersFallingTime = 1;
    public float BoostersLifeTime = 10;
    public float PhoenixEffectTime = 8;
    public float PhoenixHatchTime = 3;
    public float SkinEffectTime = 8;
    public bool SkinEffectInfinite;
    public float TinyEffectTime = 5;
    public float TinyScaleMultiplier = 0.5f;
    public float TinySpeedupMultiplier = 1.5f;
    public float BabiesSize = 1;
    public float PlayerAvatarRotation = 20;
    public int MaximumVisibleBots = 10;
    public int MatchMakedPlayers = 10;

    public List<GameObject> BotAvatars = new List<GameObject>();
    public List<GameObject> BoosterSkinAvatars = new List<GameObject>();
    public List<GameObject> BabiesSkins = new List<GameObject>();
    public Color LockedAvatarsColor = Color.gray;
    public string Message = "Killed";
    public string thisSkinRank = "Rookie";
    public int FirstSession = 1;

    public bool GodMode;
    public bool AutoRun;
    public bool PlayerCollisionDisplay;

    public bool bPhoenixActive;
    public bool bSecondLife;
    public bool bSkinActive;
    public bool bTinyActive;
    public bool eMatchmakingActive;
    public bool eOneRoadCrossed;
    public GameObject bCurrentSkin;
    public GameObject bSkinOriginal;

    private List<GameObject> _babiesSaved = new List<GameObject>();

    public int _curentLevel
    {
        get { return Player.Instance.CurrentLevel; }
        set { Player.Instance.CurrentLevel = value; }
    }

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void AddBabySaved(GameObject baby)
    {
        _babiesSaved.Add(baby);
    }
}
