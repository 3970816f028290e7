/*
 * Runs a simulated matchmaking screen. It picks a target player count from the league's chicken
 * total and grows a found count at random on timers. The count is shown each frame, and once the
 * target is reached scene 2 loads after a short wait. Start may also show an interstitial ad and
 * log it, and it sets the matchmaking flags.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class MatchMaker : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI PlayersFoundText;
    [SerializeField] GameObject ProggressArrows;
    int playersFound = 1;
    int sessionPlayers;
    bool matchStarting;
    void Start()
    {
        Settings.Instance.eMatchmakingActive = true;
        Settings.Instance.eOneRoadCrossed = false;
        // Range(0,100) returns 0–99, so a chance of 0 never fires and 100 always fires.
        if (Random.Range(0, 100) < Settings.Instance.InterstitialChance)
        {
            Advertising.main.ShowAds(AdType.Regular, null);

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("match_count", Player.Instance.MatchesPlayed);
            parameters.Add("level", Settings.Instance._curentLevel);
            Analytics.Event("adv_int_fill", parameters);
        }

        if (Player.Instance.FirstPlay == 1)
        {
            Player.Instance.FirstPlay = 0;
        }

        // The integer Range excludes its upper bound, so a total of 50 gives 40 to 49 players.
        sessionPlayers = Random.Range
            (Settings.Instance.LeagueInfo[Player.Instance.League].TotalChickeCount - 10,
            Settings.Instance.LeagueInfo[Player.Instance.League].TotalChickeCount);
        Settings.Instance.MatchMakedPlayers = sessionPlayers;
        // Two schedules feed FindPlayers, both starting after 1 s: one every 1.5 s and one at an
        // interval picked once between 1 and 2 s.
        InvokeRepeating("FindPlayers", 1f, 1.5f);
        InvokeRepeating("FindPlayers", 1f, Random.Range(1f, 2f));
        Time.timeScale = 1f;
    }

    private void Update()
    {
        // Caps the shown count at the target; matchStarting lets the load coroutine start only
        // once.
        if (playersFound >= sessionPlayers)
        {
            playersFound = sessionPlayers;
            ProggressArrows.SetActive(false);
            if (!matchStarting)
            {
                matchStarting = true;
                StartCoroutine(StartMatch());
            }
        }

        PlayersFoundText.SetText("Players found : " + playersFound);
    }

    private void FindPlayers()
    {
        // With SpeedupBy 1 each call adds 1 to 14 players.
        playersFound += Random.Range(1, 15 * (int)Settings.Instance.SpeedupBy);
    }

    private IEnumerator StartMatch()
    {
        yield return new WaitForSeconds(1f / Settings.Instance.SpeedupBy);
        Settings.Instance.eMatchmakingActive = false;
        Time.timeScale = 1f;
        PoolContainer.Instance.ReleaseAllCars();
        SceneManager.LoadScene(2);
    }
}
