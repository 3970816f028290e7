/*
 * Drives the main menu labels. Start finds the CharactersList object that holds the chosen
 * character and fills the name field. Each physics step then rewrites the chicken name, prefixed
 * by skin rank, and the level. The name field's callbacks store the typed name and report it to
 * analytics.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MenuGUI : MonoBehaviour
{
    #region PUBLIC

    public Text gold;
    public Text silver;
    public Text chickenName;
    public InputField playerName;
    [SerializeField] Image LevelBGIcon;
    public Text currentLevel;
    public PlayerInformation playerInformation;

    #endregion PUBLIC

    #region PRIVATE

    private CharacterSelection selectedCharacter;

    #endregion PRIVATE

    void Start()
    {
        GameObject CharactersList = GameObject.Find("CharactersList");
        selectedCharacter = CharactersList.GetComponent(typeof(CharacterSelection)) as CharacterSelection;
        playerName.text = Player.Instance.Name;

        // The first menu load only clears FirstLoad; any later load clears FirstSession instead.
        if (Player.Instance.FirstLoad == 1)
        {
            Player.Instance.FirstLoad = 0;
        }
        else
        {
            Settings.Instance.FirstSession = 0;
        }
    }

    void FixedUpdate()
    {
        chickenName.text = Settings.Instance.thisSkinRank + " " + playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].charName;
        currentLevel.text = Settings.Instance._curentLevel.ToString();
    }

    public void UpdatePlayerName()
    {
        Player.Instance.Name = playerName.text;
    }

    /// <summary>
    /// Sends whatever Player.Name holds, so UpdatePlayerName must run first for the new text to be
    /// reported.
    /// </summary>
    public void EditPlayerNameDone()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("value", Player.Instance.Name);
        Analytics.Event("nick_change", parameters);
    }
}
