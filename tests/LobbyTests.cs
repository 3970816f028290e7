/*
 * Drives boot, lobby and matchmaking through command strings such as wait, click and type, then
 * checks the active scene, UI texts, Player fields and the event names the spy recorded. Small
 * helpers turn the state of a row of children or carousel icons into a string of 1s and 0s, so a
 * whole row is compared in one assertion. Each test starts from GameTest's fresh boot, so Player
 * and Settings values changed at the top of a test are in place before the first wait brings up
 * the lobby.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : GameTest
{
    static string Scene => SceneManager.GetActiveScene().name;
    static string[] Keys => SpyAnalytics.Events.Select(e => e.Key).ToArray();
    static bool On(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// One character per transform, in order: "1" where the predicate holds, else "0"; four icons
    /// where only the third passes give "0010".
    /// </summary>
    static string Flags(IEnumerable<Transform> ts, System.Func<Transform, bool> f) => string.Concat(ts.Select(t => f(t) ? "1" : "0"));
    static string Children(string parent, System.Func<Transform, bool> f) => Flags(GameObject.Find(parent).transform.Cast<Transform>(), f);
    /// <summary>
    /// One flag per ScrollPan in the order StandIn.Objects holds them, from whether its named child
    /// mark is active itself.
    /// </summary>
    static string Icons(string mark) => Flags(All<ScrollPan>().Select(p => p.transform), t => t.Find(mark).gameObject.activeSelf);

    /// <summary>
    /// Waits in 0.1 s steps, at most 300 times (30 s), while MainMenu stays active, so callers
    /// resume once matchmaking has left the lobby.
    /// </summary>
    static void UntilRace()
    {
        for (int i = 0; i < 300 && Scene == "MainMenu"; i++) Do("wait 0.1");
    }

    [Fact]
    public void BootHandsOverToLobbyAfterOneSecondAndReportsEachScene()
    {
        // Right after construction only the boot scene has reported, since GameTest loads scene 0
        // before any wait.
        Assert.Equal(new[] { "scene_loading" }, Keys);
        // Still Loading at 0.9 s and MainMenu by 1.1 s, bracketing a one-second handover.
        Do("wait 0.9");
        Assert.Equal("Loading", Scene);
        Do("wait 0.2");
        Assert.Equal("MainMenu", Scene);
        SceneManager.LoadScene(2);
        Do("wait 0.02");
        // Each scene reports once, in load order.
        Assert.Equal(new[] { "scene_loading", "scene_lobby", "scene_simple" }, Keys);
    }

    [Fact]
    public void LobbyHeaderShowsThePlayerAndSavesAnEditedName()
    {
        // Set before the first wait so the lobby header shows these values when it appears.
        Player.Instance.Name = "Ann";
        Player.Instance.CurrentLevel = 3;
        Player.Instance.OwnedSkins = new List<int> { 0, 1 };
        Player.Instance.CurrentChicken = 1;
        Do("wait 2");
        Assert.Equal("Ann", Find<InputField>("PlayerName").text);
        Assert.Equal("3", Text("CurrentLevel"));
        Assert.Equal("Rookie Goldie", Text("ChickenName"));

        // The typed name is expected both on Player and as the value of a nick_change event.
        Do("type PlayerName Bob");
        Assert.Equal("Bob", Player.Instance.Name);
        Assert.Equal("Bob", SpyAnalytics.Last("nick_change")["value"]);
    }

    [Fact]
    public void PickingAnIconShowsThatChickenAndMarksTheCarousel()
    {
        // With skins 0 and 2 owned, the trailing 2 picks the third of the same-named icons, an
        // owned chicken, which becomes current.
        Player.Instance.OwnedSkins = new List<int> { 0, 2 };
        Do("wait 2", "click Icon(Clone) 2");
        Assert.Equal(2, Player.Instance.CurrentChicken);
        Assert.Equal("Battle", Text("BattleTitle"));
        // Only the third icon carries the current mark.
        Assert.Equal("0010", Icons("currentMark"));

        // Clicking unowned chicken 1 previews it without selecting it: CurrentChicken stays 2,
        // only the second character is shown, its price 80 appears and the battle title is hidden.
        Do("click Icon(Clone) 1", "wait 0.1");
        Assert.Equal(2, Player.Instance.CurrentChicken);
        Assert.Equal("0100", Children("CharactersList", t => t.gameObject.activeSelf));
        Assert.Equal("80", Text("Price"));
        Assert.Equal("Rookie Goldie", Text("ChickenName"));
        Assert.False(On("BattleTitle"));
        // Locks sit on the unowned icons 1 and 3, while the selection frame follows the preview
        // rather than the current chicken.
        Assert.Equal("0101", Icons("lock"));
        Assert.Equal("0100", Icons("selectFrame"));
        // The snap pages mirror the icons: Selected on the previewed page, Blocked on the unowned
        // ones.
        Assert.Equal("0100", Children("SnapScrolling", t => t.Find("Selected").GetComponent<Image>().enabled));
        Assert.Equal("0101", Children("SnapScrolling", t => t.Find("Blocked").GetComponent<Image>().enabled));
    }

    [Fact]
    public void BuyingTakesThePriceOnlyWhenAffordableAndNeverWhenComingSoon()
    {
        // Owning 0 and 3 leaves chicken 1 buyable; paying its 80 and ending on 20 means the player
        // starts with 100 Silver.
        Player.Instance.OwnedSkins = new List<int> { 0, 3 };
        Do("wait 2", "click Icon(Clone) 1", "click UnlockButton");
        Assert.Equal(20, Player.Instance.Silver);
        // A bought skin is appended to OwnedSkins and becomes current, bringing the battle title
        // back.
        Assert.Equal(new[] { 0, 3, 1 }, Player.Instance.OwnedSkins);
        Assert.Equal(1, Player.Instance.CurrentChicken);
        Assert.Equal("Battle", Text("BattleTitle"));
        // The spend is reported as a negative soft_currency value with an item ID naming the skin.
        Assert.Equal(-80, SpyAnalytics.Last("soft_currency")["value"]);
        Assert.Equal("buy/skin#Goldie", SpyAnalytics.Last("soft_currency")["item_ID"]);

        // With 20 Silver the 500 price is refused: Silver, the current chicken and the single
        // soft_currency event all stay as they were.
        Do("click Icon(Clone) 2", "click UnlockButton");
        Assert.Equal("500", Text("Price"));
        Assert.Equal(20, Player.Instance.Silver);
        Assert.Equal(1, Player.Instance.CurrentChicken);
        Assert.Single(Keys, "soft_currency");

        // Exactly enough Silver buys it, leaving 0.
        Player.Instance.Silver = 500;
        Do("click UnlockButton");
        Assert.Equal(0, Player.Instance.Silver);
        Assert.Equal(2, Player.Instance.CurrentChicken);

        // Chicken 3 is Coming soon: its button buys nothing, sends no event and does not open
        // matchmaking.
        int events = Keys.Length;
        Do("click Icon(Clone) 3", "click UnlockButton");
        Assert.Equal("Coming soon", Text("BattleTitle"));
        Assert.False(On("Price"));
        Assert.Equal(2, Player.Instance.CurrentChicken);
        Assert.Equal(events, Keys.Length);
        Assert.False(On("UIMatchMaking"));
    }

    [Fact]
    public void BattleOpensMatchmakingThatFillsTheRace()
    {
        Do("wait 2");
        // A chance of 100 is expected to show the interstitial; the next test uses -1 for the
        // opposite case.
        Settings.Instance.InterstitialChance = 100;
        Do("click UnlockButton", "wait 0.1");
        Assert.Equal("battle", SpyAnalytics.Last("ui_lobby_buttons")["id"]);
        var start = SpyAnalytics.Last("match_start");
        // match_start reports the lobby source, this as match 1, skin 0 and level 1.
        Assert.Equal(new object[] { "lobby", 1, 0, 1 }, new[] { start["source"], start["match_count"], start["skin"], start["level"] });
        Assert.Contains("AdNetwork: show Regular", Output.ToString());
        // The ad fill event carries match_count 0 while match_start already counts 1.
        Assert.Equal(0, SpyAnalytics.Last("adv_int_fill")["match_count"]);
        Assert.Equal("Players found : 1", Find<TextMeshProUGUI>("PlayersFound").text);

        string shown = null;
        // Reads the counter before each wait, so shown keeps the last text seen while the lobby
        // was still active.
        for (int i = 0; i < 300 && Scene == "MainMenu"; i++)
        {
            shown = Find<TextMeshProUGUI>("PlayersFound").text;
            Do("wait 0.1");
        }
        // The race is filled with the matchmade count, between 5 and 14, each enabled ChickenMover
        // being one racer.
        int players = Settings.Instance.MatchMakedPlayers;
        Assert.Equal("SampleScene", Scene);
        Assert.InRange(players, 5, 14);
        Assert.Equal("Players found : " + players, shown);
        Assert.Equal(players, All<ChickenMover>().Count(c => c.enabled));
    }

    [Fact]
    public void NoInterstitialWhenTheDrawIsAboveTheChance()
    {
        Do("wait 2");
        Settings.Instance.InterstitialChance = -1;
        Do("click UnlockButton", "wait 0.1");
        Assert.True(On("UIMatchMaking"));
        Assert.DoesNotContain("AdNetwork:", Output.ToString());
        Assert.DoesNotContain("adv_int_fill", Keys);
    }

    [Fact]
    public void BackToTheLobbyFromBothPanelsTwiceWithoutErrors()
    {
        // Back checks the panel is up, clicks LobbyButton and expects Loading to hold exactly one
        // Advertising, Settings and PoolContainer before MainMenu returns, so each trip leaves no
        // duplicates.
        void Back(string panel)
        {
            Assert.True(On(panel));
            Do("click LobbyButton", "wait 0.02");
            Assert.Equal("Loading", Scene);
            Assert.Single(All<Advertising>());
            Assert.Single(All<Settings>());
            Assert.Single(All<PoolContainer>());
            Do("wait 1.5");
            Assert.Equal("MainMenu", Scene);
        }
        Do("wait 2");
        SceneManager.LoadScene(2);
        Do("wait 4.5");
        // A parked car on the player's position makes the first race end on the DeathPanel.
        var car = PoolContainer.Instance.GetCar();
        car.transform.position = GameController.Instance.GetPlayerChickenPos().position;
        car.Speed = 0;
        Do("wait 0.5");
        Back("DeathPanel");

        Do("click UnlockButton");
        // Second trip: start a race from the lobby, wait out matchmaking, then complete the level
        // directly.
        UntilRace();
        Do("wait 1");
        GameController.Instance.OnNextLevel();
        Back("CompletePanel");
        // Completing level 1 shows level 2 in the lobby.
        Assert.Equal("2", Text("CurrentLevel"));
        // Errors would appear as Exception events or in the captured console.
        Assert.DoesNotContain("Exception", Keys);
        Assert.DoesNotContain("Exception", Output.ToString());
    }
}
