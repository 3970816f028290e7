/*
 * Holds the player's saved progress and settings as a lazily created singleton that is not a scene
 * component. Every property reads or writes PlayerPrefs directly under a key from the Names
 * region, and the default applies until that key is first set. Values therefore persist without
 * any separate load or save step. The Silver and Gold setters also raise change events that carry
 * the new value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;


public class Player
{
    public class IntValueChangeEvent : UnityEvent<int>
    {
    }

    /// <summary>
    /// Events
    /// </summary>
    public IntValueChangeEvent OnSilverChange = new IntValueChangeEvent();
    /// <summary>
    /// Both events fire from the setters after the value is stored and pass the new amount.
    /// </summary>
    public IntValueChangeEvent OnGoldChange = new IntValueChangeEvent();

    private static Player _instance;
    public static Player Instance
    {
        get
        {
            // Created on first access; there is no instance before that.
            if (_instance == null)
            {
                _instance = new Player();
            }
            return _instance;
        }
    }
    public int CalledRateUsFirst
    {
        get
        {
            return PlayerPrefs.GetInt(eRateUsFirstCall, 0);
        }
        set
        {
            PlayerPrefs.SetInt(eRateUsFirstCall, value);
        }
    }
    public int CalledRateUsSecond
    {
        get
        {
            return PlayerPrefs.GetInt(eRateUsSecondCall, 0);
        }
        set
        {
            PlayerPrefs.SetInt(eRateUsSecondCall, value);
        }
    }
    public int MatchesPlayed
    {
        get
        {
            return PlayerPrefs.GetInt(sMatchesPlayed, 0);
        }
        set
        {
            PlayerPrefs.SetInt(sMatchesPlayed, value);
        }
    }
    public int CurrentLevel
    {
        get
        {
            // Levels start at 1 when nothing has been saved.
            return PlayerPrefs.GetInt(sCurrentLevel, 1);
        }
        set
        {
            PlayerPrefs.SetInt(sCurrentLevel, value);
        }
    }

    #region Facebook Analytics
    public int FirstMatchStarted
    {
        get
        {
            // These first-time flags read as 1 until some other value is stored.
            return PlayerPrefs.GetInt(aFirstMatchStarted, 1);
        }
        set
        {
            PlayerPrefs.SetInt(aFirstMatchStarted, value);
        }
    }
    public int FirstMatchEnded
    {
        get
        {
            return PlayerPrefs.GetInt(aFirstMatchEnded, 1);
        }
        set
        {
            PlayerPrefs.SetInt(aFirstMatchEnded, value);
        }
    }
    public int FirstLoad
    {
        get
        {
            return PlayerPrefs.GetInt(aFirstLoad, 1);
        }
        set
        {
            PlayerPrefs.SetInt(aFirstLoad, value);
        }
    }
    public int FirstPlay
    {
        get
        {
            return PlayerPrefs.GetInt(aFirstPlayButton, 1);
        }
        set
        {
            PlayerPrefs.SetInt(aFirstPlayButton, value);
        }
    }
    #endregion
    
    public string Name
    {
        get
        {
            return PlayerPrefs.GetString(sName, "");
        }
        set
        {
            PlayerPrefs.SetString(sName, value);
        }
    }
    public int Silver
    {
        get
        {
            // A new save starts with 100 silver.
            return PlayerPrefs.GetInt(sSilver, 100);
        }
        set
        {
            PlayerPrefs.SetInt(sSilver, value);
            // Fires on every set, even when the value is unchanged.
            OnSilverChange.Invoke(value);
        }
    }

    public int Gold
    {
        get
        {
            return PlayerPrefs.GetInt(sGold, 0);
        }
        set
        {
            PlayerPrefs.SetInt(sGold, value);
            OnGoldChange.Invoke(value);
        }
    }
    public int Score
    {
        get
        {
            return PlayerPrefs.GetInt(sScore, 0);
        }
        set
        {
            PlayerPrefs.SetInt(sScore, value);
        }
    }

    public int League
    {
        get
        {
            return PlayerPrefs.GetInt(sLeague, 0);
        }
        set
        {
            PlayerPrefs.SetInt(sLeague, value);
        }
    }

    public List<int> OwnedSkins
    {
        get
        {
            // Owned ids are stored as a slash-separated string such as 0/3/5/, and
            // RemoveEmptyEntries drops the empty piece after the trailing slash. With no key
            // saved, the default of "0" means chicken id 0 counts as owned. Each read builds a new
            // list, so changes to it are lost unless the list is assigned back.
            return PlayerPrefs.GetString(sOwned, "0").Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList().ConvertAll(int.Parse);
        }
        set
        {
            // An empty list stores an empty string, which reads back as an empty list rather than
            // the default id 0.
            string str = "";
            foreach (var v in value)
            {
                str += v + "/";
            }
            PlayerPrefs.SetString(sOwned, str);
        }
    }

    public int CurrentChicken
    {
        get
        {
            // The index of the chosen chicken; PickCharacter scrolls to this page on start.
            return PlayerPrefs.GetInt(sCurrent, 0);
        }
        set
        {
            PlayerPrefs.SetInt(sCurrent, value);
        }
    }

    #region Names
    /// <summary>
    /// Renaming any of these keys leaves existing saved values unread, so they fall back to their
    /// defaults.
    /// </summary>
    const string sSilver = "silver";
    const string sGold = "gold";
    const string sScore = "score";

    const string sLeague = "league";

    const string sName = "name";

    const string sCurrent = "current";
    const string sOwned = "owned";

    const string sMatchesPlayed = "matches played";
    const string sCurrentLevel = "current level";

    //Facebook Analytics
    const string aFirstLoad = "FirstLoad";
    const string aFirstPlayButton = "FirstPlayButton";
    const string aFirstMatchStarted = "FirstMatchStarted";
    const string aFirstMatchEnded = "FirstMatchEnded";
    const string aFirstMatchEndedLobbyPressed = "FirstMatchEndedLobbyPressed";
    const string aFirstMatchEndedRestartPressed = "FirstMatchEndedRestartPressed";

    //Android Analytics
    const string eRateUsFirstCall = "CalledRateFirstTime";
    const string eRateUsSecondCall = "CalledRateSecondTime";

    #endregion


}
