/*
 * Runs the race scene end to end on top of GameTest's boot: each test lets the lobby come up, sets
 * crowd size or settings, loads scene 2 and then drives the player with hold and wait commands
 * while placing cars, boosters or bots by hand. The helpers query the GameController singleton and
 * every object StandIn tracks on each use, so they stay valid across scene reloads. Race removes
 * every CarSpawner unless traffic is asked for, so in most tests the only cars are the ones a test
 * takes from the pool itself. Deaths, places and level completion are read back through the UI
 * texts and Player fields the race updates.
 */
using System.Collections.Generic;
using System.Linq;
using ChickenRoad.Const;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The race scene (scene 2): countdown, the player's walk, road, cars, deaths, bots, boosters, places.</summary>
public class RaceTests : GameTest
{
    /// <summary>
    /// Me is the ChickenMover on the player's transform, found anew on each access.
    /// </summary>
    static GameController G { get { return GameController.Instance; } }
    static ChickenMover Me { get { return G.GetPlayerChickenPos().GetComponent<ChickenMover>(); } }
    static List<ChickenMoverBot> Bots { get { return All<ChickenMoverBot>().ToList(); } }
    /// <summary>
    /// x of the leftmost lane, the first one met when walking toward larger x.
    /// </summary>
    static float Lane1 { get { return All<LanePrefs>().Min(l => l.transform.position.x); } }

    /// <summary>From the lobby straight into a race of the given crowd; traffic off unless asked.</summary>
    static void Race(int players, bool traffic = false)
    {
        // Two seconds get the boot to the lobby; the crowd size is set before the race scene is
        // loaded.
        Do("wait 2");
        Settings.Instance.MatchMakedPlayers = players;
        SceneManager.LoadScene(2);
        // One tenth of a second lets the scene build its road and spawners before they are
        // removed.
        Do("wait 0.1");
        if (!traffic) foreach (var s in All<CarSpawner>()) Object.Destroy(s);
    }

    /// <summary>
    /// Takes a pooled car, places it and sets its speed; the default 0 leaves it parked as an
    /// obstacle.
    /// </summary>
    static CarMover Car(Vector3 at, float speed = 0)
    {
        var car = PoolContainer.Instance.GetCar();
        car.transform.position = at;
        car.Speed = speed;
        return car;
    }

    /// <summary>
    /// Offsets along z, the axis spawned cars travel on.
    /// </summary>
    static Vector3 At(Component c, float dz = 0) { return c.transform.position + new Vector3(0, 0, dz); }
    /// <summary>
    /// Graves are counted by clone name over all tracked objects.
    /// </summary>
    static int Graves { get { return StandIn.Objects.Count(g => g.name == "Grave(Clone)"); } }

    [Fact]
    public void CountdownShowsLevelThenUnpauses()
    {
        Do("wait 2");
        SceneManager.LoadScene(2);
        Do("wait 0.04");
        // Counts 0.02 s frames from load until Pause clears, keeping each new counter text while
        // the counter is visible.
        var counter = Find<Text>("Counter");
        var level = Find<Text>("LevelText");
        var shown = new List<string> { counter.text };
        int frames = 1;
        for (; G.Pause && frames < 300; frames++)
        {
            Do("wait 0.02");
            if (counter.gameObject.activeInHierarchy && shown.LastOrDefault() != counter.text) shown.Add(counter.text);
        }
        Assert.Equal(new[] { "3", "2", "1", "Start!" }, shown);
        Assert.Equal("LEVEL 1", level.text);
        // 195 to 205 frames of 0.02 s is about four seconds, roughly one per label.
        Assert.InRange(frames, 195, 205);
        Assert.False(counter.gameObject.activeInHierarchy);
    }

    [Fact]
    public void HoldingWalksForwardLettingGoBacksToLegStart()
    {
        Race(1);
        // Four seconds outlast the countdown; holding 1.6 s carries the player past the second
        // waypoint.
        Do("wait 4", "hold 1.6");
        float x = Me.transform.position.x, legStart = G.WaypointsArray[1].x;
        Assert.True(x > legStart, "walked into the second leg");
        // After letting go the player ends exactly on the leg start, stopped, and stays there a
        // second later.
        Do("wait 1");
        Assert.Equal(legStart, Me.transform.position.x);
        Assert.Equal(Direction.Zero, Me.Direction);
        Do("wait 1");
        Assert.Equal(legStart, Me.transform.position.x);
    }

    [Fact]
    public void LettingGoAsALegIsReachedStopsAtItsStart()
    {
        Race(1);
        Do("wait 4");
        float legStart = G.WaypointsArray[1].x;
        // Holds one frame at a time until one more step would pass the leg start, so the release
        // comes just as the leg is reached.
        for (int i = 0; i < 200 && Me.transform.position.x + Me.Speed * 0.02f <= legStart; i++) Do("hold 0.02");
        Do("wait 0.02");
        Assert.Equal(legStart, Me.transform.position.x);
        Assert.Equal(Direction.Zero, Me.Direction);
    }

    [Fact]
    public void ResetAfterADeathOnTheTurnedSideFacesTheFirstSideAgain()
    {
        Race(1);
        Do("wait 4", "hold 1.6");
        var me = Me;
        var avatars = ChickenMover.getChildGameObject(me.gameObject, "AvatarsGO").transform;
        // A parked car on the player's spot kills it on the next frame, leaving the player
        // mirrored with x scale -1.
        Car(me.transform.position);
        Do("wait 0.02");
        Assert.Equal(-1, me.transform.localScale.x);
        // Reset and reactivation restore x scale 1 and turn the last avatar child to 90 degrees
        // minus PlayerAvatarRotation.
        G.Reset();
        me.gameObject.SetActive(true);
        Do("wait 0.02");
        Assert.Equal(1, me.transform.localScale.x);
        Assert.Equal(Quaternion.Euler(0, 90 - Settings.Instance.PlayerAvatarRotation, 0) * Vector3.forward, avatars.GetChild(avatars.childCount - 1).forward);
    }

    [Fact]
    public void RoadFollowsLevelSettings()
    {
        // Level 2 reads Levels[1]; with MinLanes 3 and MaxLanes 4 each road is expected to get
        // exactly 3 lanes.
        Player.Instance.CurrentLevel = 2;
        var level = Settings.Instance.Levels[1];
        level.MinLanes = 3;
        level.MaxLanes = 4;
        Race(1, true);
        var wp = G.WaypointsArray.Select(w => w.x).ToList();
        // RoadLength roads need RoadLength + 1 waypoints, the first and last being the level
        // bounds.
        Assert.Equal(level.RoadLength + 1, wp.Count);
        Assert.Equal(wp[0], G.LevelBounds.x);
        Assert.Equal(wp.Last(), G.LevelBounds.y);
        Assert.True(G.LevelBounds.x < G.LevelBounds.y);
        var lanes = All<LanePrefs>().ToList();
        var spawners = All<CarSpawner>().ToList();
        Assert.Equal(lanes.Count, spawners.Count);
        Direction? last = null;
        // The lanes of road r lie strictly between waypoints r and r + 1.
        for (int r = 0; r < level.RoadLength; r++)
        {
            var road = lanes.Where(l => l.transform.position.x > wp[r] && l.transform.position.x < wp[r + 1]).ToList();
            Assert.Equal(3, road.Count);
            var dirs = new HashSet<Direction>();
            foreach (var lane in road)
            {
                var s = lane.GetComponentsInChildren<CarSpawner>().Single();
                Assert.Equal("carSpawner", s.name);
                Assert.Equal(lane.transform.position.x, s.transform.position.x, 3);
                // Each spawner sits on its lane's x and at z = -120 times its direction, so
                // direction 1 starts cars at z -120.
                Assert.Equal(-120 * (int)s._direction, s.transform.position.z, 3);
                dirs.Add(s._direction);
            }
            // All lanes of one road share a direction, and it differs from the previous road's.
            Assert.Single(dirs);
            Assert.NotEqual(last, dirs.First());
            last = dirs.First();
        }
    }

    [Fact]
    public void LevelsPastTheListReuseTheLast()
    {
        // Level 4 lies past the list, so the road takes the last entry's length while the title
        // keeps the real number.
        Player.Instance.CurrentLevel = 4;
        Race(1);
        Assert.Equal(Settings.Instance.Levels[2].RoadLength + 1, G.WaypointsArray.Count);
        Assert.Equal("LEVEL 4", Text("LevelText"));
    }

    [Fact]
    public void SpawnersSendCarsAlongTheirLanesUntilTheyLeave()
    {
        Race(1, true);
        var spawners = All<CarSpawner>().ToList();
        var seen = new HashSet<CarMover>();
        CarMover first = null;
        // Up to 800 frames (16 s), until the first car seen has been deactivated.
        for (int i = 0; i < 800 && (first == null || first.gameObject.activeSelf); i++)
        {
            Do("wait 0.02");
            // seen.Add is true only for a car not yet checked, so each car is checked once, on the
            // first frame it appears.
            foreach (var car in G.Cars.Where(seen.Add))
            {
                // A car's lane is found by x; its speed sign must match the spawner's direction,
                // its speed lie in the lane's range and its z be within CarScatter of the spawner.
                var s = spawners.Single(p => Mathf.Abs(p.transform.position.x - car.transform.position.x) < 0.01f);
                var prefs = s.transform.parent.GetComponent<LanePrefs>();
                Assert.Equal((int)s._direction, System.Math.Sign(car.Speed));
                Assert.InRange(Mathf.Abs(car.Speed), prefs.MinCarSpeed, prefs.MaxCarSpeed);
                Assert.InRange(Mathf.Abs(car.transform.position.z - s.transform.position.z), 0, prefs.CarScatter);
                first = first ?? car;
            }
        }
        // The first car is deactivated beyond z 130 either way and dropped from G.Cars while
        // others still run, until ReleaseAllCars empties the list.
        Assert.False(first.gameObject.activeSelf);
        Assert.True(Mathf.Abs(first.transform.position.z) > 130);
        Assert.DoesNotContain(first, G.Cars);
        Assert.NotEmpty(G.Cars);
        PoolContainer.Instance.ReleaseAllCars();
        Assert.Empty(G.Cars);
    }

    [Fact]
    public void CarKillsPlayer()
    {
        Race(2);
        Do("wait 4");
        // The camera's local position moves on the death frame and is back 0.5 s later.
        var cam = Camera.main.transform;
        var camAt = cam.localPosition;
        var me = Me;
        var at = me.transform.position;
        // A parked car 1.1 along -z from the player still hits on the next frame.
        Car(At(me, -1.1f));
        Do("wait 0.02");
        Assert.NotEqual(camAt, cam.localPosition);
        Assert.True(G.Pause);
        Assert.False(me.Alive);
        Assert.False(me.gameObject.activeSelf);
        // With two racers the first to die places 2/2, and the grave marks where it died.
        Assert.Equal("2/2", Text("DeathPlace"));
        Assert.Equal(at, GameObject.Find("Grave(Clone)").transform.position);
        Assert.Contains("me dead", Output.ToString());
        Assert.Equal(1, Player.Instance.MatchesPlayed);
        // A second collision on a dead chicken changes nothing: no extra match counted and no
        // second grave.
        me.OnCarCollision();
        Assert.Equal(1, Player.Instance.MatchesPlayed);
        Assert.Equal(1, Graves);
        Do("wait 0.5");
        Assert.Equal(camAt, cam.localPosition);
    }

    [Fact]
    public void CarKillsBotOnce()
    {
        Race(3);
        Do("wait 4");
        // Picks a bot on the +z side of the road so the car can go 1.1 further out along +z.
        var bot = Bots.First(b => b.transform.position.z > 0);
        var name = bot.Name;
        var at = bot.transform.position;
        Car(At(bot, 1.1f));
        Do("wait 0.02");
        Assert.Equal("Killed " + name, Text("KillLog"));
        Assert.False(bot.Alive);
        Assert.False(bot.gameObject.activeSelf);
        Assert.Equal(at, GameObject.Find("Grave(Clone)").transform.position);
        Assert.True(Me.Alive);
        // Two of three remain alive; a repeated collision keeps the kill log and grave count
        // unchanged.
        Assert.Equal(2, G.GetAliveChickens());
        bot.OnCarCollision();
        Assert.Equal("Killed " + name, Text("KillLog"));
        Assert.Equal(1, Graves);
    }

    [Fact]
    public void BotBacksOffFromCarThenCrossesFreeRoad()
    {
        Race(2);
        var bot = Bots.Single();
        Do("wait 4");
        // Reaches the bot's row in 1.1 s, as the bot would be stepping into the first lane.
        Car(new Vector3(Lane1, 0, bot.transform.position.z - 11), 10);
        // Over 75 frames (1.5 s) the bot must step back at least once and end short of its
        // farthest x, still alive.
        bool backed = false;
        float far = bot.transform.position.x;
        for (int i = 0; i < 75; i++)
        {
            Do("wait 0.02");
            backed |= bot.Direction == Direction.Negative;
            far = Mathf.Max(far, bot.transform.position.x);
        }
        Assert.True(bot.Alive);
        Assert.True(backed);
        Assert.True(bot.transform.position.x < far);
        // With every car released, six seconds let the bot cross past the last waypoint.
        PoolContainer.Instance.ReleaseAllCars();
        Do("wait 6");
        Assert.True(bot.Alive);
        Assert.True(bot.transform.position.x > G.WaypointsArray.Last().x);
    }

    [Fact]
    public void BotBackingOffStopsShortOfTheLegStart()
    {
        // Both bounds of the first league's range are 0.5, leaving one possible value.
        Settings.Instance.LeagueInfo[0].BotStupidityMin = Settings.Instance.LeagueInfo[0].BotStupidityMax = 0.5f;
        Race(2);
        var bot = Bots.Single();
        float legStart = G.WaypointsArray[0].x;
        Do("wait 4");
        // Waits until the bot is 1 past the first waypoint, then parks a car on its row in the
        // first lane.
        for (int i = 0; i < 100 && bot.transform.position.x < legStart + 1; i++) Do("wait 0.02");
        Car(new Vector3(Lane1, 0, bot.transform.position.z));
        bool stopped = false;
        for (int i = 0; i < 50 && !stopped; i++)
        {
            Do("wait 0.02");
            stopped = bot.Direction == Direction.Zero;
        }
        Assert.True(stopped);
        Assert.True(bot.Alive);
        // The backing bot stops between 0.44 and 0.5 past the waypoint, short of it rather than on
        // it.
        Assert.InRange(bot.transform.position.x, legStart + 0.44f, legStart + 0.5f);
    }

    [Fact]
    public void CrossingEveryRoadCompletesLevelAndNextRaceIsNextLevel()
    {
        Race(3, true);
        // With GodMode on and traffic running, three seconds of holding is expected to cross every
        // road.
        Settings.Instance.GodMode = true;
        Do("wait 4", "hold 3");
        Assert.True(GameObject.Find("CompletePanel").activeSelf);
        // Finishing first of three after 2 roads raises CurrentLevel to 2 and counts one match;
        // reloading scene 2 then builds level 2's road.
        Assert.Equal("1/3", Text("CompletePlace"));
        Assert.Equal("2", Text("RoadsCrossed"));
        Assert.Equal(2, Player.Instance.CurrentLevel);
        Assert.Equal(1, Player.Instance.MatchesPlayed);
        SceneManager.LoadScene(2);
        Do("wait 0.1");
        Assert.Equal(Settings.Instance.Levels[1].RoadLength + 1, G.WaypointsArray.Count);
        Assert.Equal("LEVEL 2", Text("LevelText"));
    }

    /// <summary>
    /// Boosters of any kind, found by clone-name suffix.
    /// </summary>
    static List<GameObject> Boosters { get { return StandIn.Objects.Where(g => g.name.EndsWith("Booster(Clone)")).ToList(); } }

    /// <summary>
    /// Spawns a copy of the named booster prefab on the player, so it is picked up as if walked
    /// into.
    /// </summary>
    static GameObject PickUp(string kind)
    {
        var prefab = BoosterSpawner.Instance.BoostersPrefabs.Single(p => p.name == kind + "Booster");
        return Object.Instantiate(prefab, Me.transform.position, Quaternion.identity);
    }

    [Fact]
    public void SpawnerDropsOneBoosterAtATime()
    {
        // Chance 100 and a half-second period lead to one booster within the first two seconds.
        Settings.Instance.BoosterSpawnChance = 100;
        Settings.Instance.UpdatePeriod = 0.5f;
        Race(2);
        Do("wait 2");
        var booster = Boosters.Single();
        Assert.True(BoosterSpawner.Instance.BoosterAlive);
        // Boosters rest at y 0.3 somewhere between the level bounds.
        Assert.Equal(0.3f, booster.transform.position.y, 3);
        Assert.InRange(booster.transform.position.x, G.LevelBounds.x, G.LevelBounds.y);
        var bot = Bots.Single().transform;
        var home = bot.position;
        bot.position = booster.transform.position; // a bot doesn't take it
        Do("wait 0.1");
        bot.position = home;
        Assert.Single(Boosters, booster);
        Do("wait 2");
        // The effect type is named from the booster's kind: TinyBooster(Clone) gives BoosterTiny.
        var effect = typeof(BoosterPickup).Assembly.GetType("Booster" + booster.name.Replace("Booster(Clone)", ""));
        // Holds until the player reaches it; a destroyed booster converts to false, ending the
        // loop.
        for (int i = 0; i < 200 && booster; i++) Do("hold 0.02");
        Assert.False(booster);
        Assert.False(BoosterSpawner.Instance.BoosterAlive);
        Assert.NotNull(Me.GetComponent(effect));
        Me.StopMe = true;
        Me.transform.position = new Vector3(G.LevelBounds.y, 0, 0); // next drop is past the end: clamped
        Do("wait 0.5");
        // The next drop is placed exactly at LevelBounds.y.
        Assert.Equal(G.LevelBounds.y, Boosters.Single().transform.position.x, 3);
    }

    [Fact]
    public void TinyAndSkinBoostersApplyThenWearOff()
    {
        Race(1);
        Do("wait 4");
        var s = Settings.Instance;
        var original = s.bSkinOriginal;
        var avatars = ChickenMover.getChildGameObject(Me.gameObject, "AvatarsGO").transform;
        // Colliders on the skin prefabs let the test see that the worn copy's collider is disabled
        // while the prefab's stays on.
        foreach (var skin in s.BoosterSkinAvatars) skin.AddComponent<BoxCollider>();
        var picked = new[] { PickUp("Tiny"), PickUp("Skin") };
        // After 1.1 s both pickups are gone, speed and scale use the tiny multipliers, and the
        // last avatar child is a copy of a booster skin.
        Do("wait 1.1");
        Assert.DoesNotContain(picked, b => b);
        Assert.Equal(s.TinySpeedupMultiplier, s.PlayerSpeedBoost);
        Assert.Equal(s.TinyScaleMultiplier, Me.transform.localScale.x, 3);
        Assert.Contains(s.bCurrentSkin, s.BoosterSkinAvatars);
        Assert.Equal(s.bCurrentSkin.name + "(Clone)", avatars.GetChild(avatars.childCount - 1).name);
        Assert.False(avatars.GetChild(avatars.childCount - 1).GetComponent<BoxCollider>().enabled);
        Assert.True(s.bCurrentSkin.GetComponent<BoxCollider>().enabled);
        // 5.5 s later the tiny effect has worn off but the skin is still worn; 2 s more restores a
        // copy of the original AvatarRocky.
        Do("wait 5.5");
        Assert.Equal(1, s.PlayerSpeedBoost);
        Assert.Equal(1, Me.transform.localScale.x, 3);
        Assert.Contains(s.bCurrentSkin, s.BoosterSkinAvatars);
        Do("wait 2");
        Assert.Equal("AvatarRocky", original.name);
        Assert.Same(original, s.bCurrentSkin);
        Assert.Equal("AvatarRocky(Clone)", avatars.GetChild(avatars.childCount - 1).name);
    }

    [Fact]
    public void PhoenixSurvivesFirstCarInEgg()
    {
        Race(1);
        Do("wait 4");
        var s = Settings.Instance;
        // With the phoenix armed, the first car leaves the player alive: the egg grows to scale
        // 20, the player shrinks to 0.1 and speed boost drops to 0.
        PickUp("Phoenix");
        Do("wait 0.1");
        Assert.True(s.bPhoenixActive);
        var me = Me;
        Car(me.transform.position);
        Do("wait 0.02");
        var egg = GameObject.Find("PhoenixEgg").transform;
        var hatch = Find<Text>("HatchTime_txt");
        Assert.True(me.Alive);
        Assert.Equal(20, egg.localScale.x);
        Assert.Equal(0.1f, me.transform.localScale.x);
        Assert.Equal(0, s.PlayerSpeedBoost);
        var shown = new List<string>();
        // 160 frames (3.2 s) show the hatch countdown 3, 2, 1 and then empty, after which scale,
        // egg and speed are restored and the phoenix is spent.
        for (int i = 0; i < 160; i++)
        {
            Do("wait 0.02");
            if (shown.LastOrDefault() != hatch.text) shown.Add(hatch.text);
        }
        Assert.Equal(new[] { "3", "2", "1", "" }, shown);
        Assert.Equal(1, me.transform.localScale.x);
        Assert.Equal(0, egg.localScale.x);
        Assert.Equal(1, s.PlayerSpeedBoost);
        Assert.False(s.bPhoenixActive);
        Assert.False(GameObject.Find("DeathPanel"));
        // A fresh car after hatching kills the player and brings up the DeathPanel.
        PoolContainer.Instance.ReleaseAllCars();
        Do("wait 0.02");
        Car(me.transform.position);
        Do("wait 0.02");
        Assert.False(me.Alive);
        Assert.True(GameObject.Find("DeathPanel"));
    }

    [Fact]
    public void PhoenixEggIsUsedUpOnTheFirstCarAndTheNextPickupArmsAnother()
    {
        // Two passes in one test, each reloading the race: a second car right after the first
        // kills, no second car leaves the player alive, and one CountDownTimer exists each time.
        foreach (var secondCarKills in new[] { true, false })
        {
            Race(1);
            Do("wait 4");
            PickUp("Phoenix");
            Do("wait 0.1");
            var me = Me;
            Car(me.transform.position);
            Do("wait 0.02");
            if (secondCarKills) Car(me.transform.position);
            Do("wait 0.02");
            Assert.Equal(!secondCarKills, me.Alive);
            Assert.Single(All<CountDownTimer>());
        }
    }

    [Fact]
    public void PlacesRankStandingThenScoreBehindSurvivors()
    {
        Race(4);
        // Just after the countdown the player is first with all four alive; two seconds later,
        // still standing, the player is last.
        Do("wait 4.02");
        Assert.Equal(1, G.GetPlayerPos());
        Assert.Equal(4, G.GetAliveChickens());
        Do("wait 2");
        Assert.Equal(4, G.GetPlayerPos());
        // Bots sorted by Standing, highest first: the leader has Score 2 and the third has Score
        // 1.
        var bots = Bots.OrderByDescending(b => b.Standing).ToList();
        Assert.Equal(2, bots[0].Score);
        Assert.Equal(1, bots[2].Score);
        // Each car goes on the far side of its bot; the player's car goes on the side away from
        // bot 1 so it cannot also hit that bot.
        Car(At(bots[0], bots[0].transform.position.z > 0 ? 1.1f : -1.1f));
        Car(At(bots[2], bots[2].transform.position.z > 0 ? 1.1f : -1.1f));
        Do("wait 0.02");
        Assert.Equal(2, G.GetAliveChickens());
        Car(At(Me, bots[1].transform.position.z > 0 ? -1.1f : 1.1f));
        Do("wait 0.02");
        Assert.Equal(1, G.GetAliveChickens());
        // The player dies last of the three, placing 3 of 4 behind the surviving bot, as the death
        // panel shows.
        Assert.Equal(3, G.GetFinalPlayerPos());
        Assert.Equal("3/4", Text("DeathPlace"));
    }
}
