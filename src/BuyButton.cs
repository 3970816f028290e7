/*
 * Drives the one button under the character picker. CheckButtonState decides whether the shown
 * chicken is unavailable, owned or buyable, and SetButtonState rebuilds the labels and the single
 * click handler to match. Clicking a buyable chicken runs BuyCharacter, which spends silver,
 * records the skin as owned and switches straight to the owned layout. Clicking an owned one runs
 * OpenScene, which logs analytics and shows the matchmaking UI. Price and availability are read at
 * selectedCharacter's current index, so that selection must be set before any refresh.
 */
using ChickenRoad.Const;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BuyButton : MonoBehaviour
{
    public enum ButtonState { availableForPurchase, purchased, start,comingSoon};

    public ButtonState buttonState;
  
    public Button unlockButton;
    public Text unlockTittle;
    public Text moneyCurrency;
    public Image icon;

    [SerializeField]
    private GameObject UIMatchMaking;

    [SerializeField]
    private PickCharacter _pickCharacter;

    public Text battleTitle;

    private CharacterSelection selectedCharacter;

    public PlayerInformation playerInformation;

    void Awake()
    {        
        GameObject display = GameObject.Find("CharactersList");
        // Needs an object named CharactersList with a CharacterSelection component; Awake then
        // shows the buyable layout until CheckButtonState is called.
        selectedCharacter = (CharacterSelection)display.GetComponent(typeof(CharacterSelection));

        buttonState = ButtonState.availableForPurchase;
        SetButtonState();
    }

    public void CheckButtonState(int index)
    {
       
        // Availability is checked first, so a chicken not yet available shows Coming soon even if
        // it is owned. Ownership is tested with the passed index, while availability and price use
        // selectedCharacter.GetIndex().
        if(playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].available == false)
        {
            buttonState = ButtonState.comingSoon;
        }
        else if(Player.Instance.OwnedSkins.Contains(index))
        {
            buttonState = ButtonState.purchased;
        }      
        else
        {
            buttonState = ButtonState.availableForPurchase;
        }
        SetButtonState();
    }

    private void SetButtonState()
    {
        switch (buttonState)
        {
            case ButtonState.comingSoon:
                unlockTittle.gameObject.SetActive(false);
                moneyCurrency.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                battleTitle.gameObject.SetActive(true);
                battleTitle.text = "Coming soon";
                // No listener is added back, so clicking does nothing in this state.
                unlockButton.onClick.RemoveAllListeners();
                break;

            case ButtonState.availableForPurchase:
                unlockTittle.gameObject.SetActive(true);
                moneyCurrency.gameObject.SetActive(true);
                icon.gameObject.SetActive(true);
                moneyCurrency.text = playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].price.ToString();

                battleTitle.gameObject.SetActive(false);

                // Clearing before adding keeps exactly one handler; without it, repeated refreshes
                // would stack handlers and one click could buy or open matchmaking several times.
                unlockButton.onClick.RemoveAllListeners();
                unlockButton.onClick.AddListener(delegate () { 
                    BuyCharacter();
                });
                break;

            case ButtonState.purchased:

                unlockTittle.gameObject.SetActive(false);
                moneyCurrency.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                battleTitle.gameObject.SetActive(true);
                battleTitle.text = "Battle";
                unlockButton.onClick.RemoveAllListeners();
                unlockButton.onClick.AddListener(delegate ()
                {
                    OpenScene();
                });

                // Each time an owned chicken is shown, its prefab name is saved under
                // CharacterName.
                PlayerPrefs.SetString("CharacterName", playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].chikenPrefab.name);

                break;
        }

    }


    void OpenScene()
    {
        Analytics.Event("ui_lobby_buttons", new Dictionary<string, object> {
                { "id", "battle"} });

        // match_count is the match about to start, e.g. 4 played gives 5.
        Analytics.Event("match_start", new Dictionary<string, object> {
                { "source", "lobby" },
                {"match_count", Player.Instance.MatchesPlayed + 1},
                { "skin", Player.Instance.CurrentChicken },
                {"level", Settings.Instance._curentLevel }});

        UIMatchMaking.SetActive(true);
    }


    void BuyCharacter()
    {
        int price = playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].price;

        // Equal funds suffice: price 300 with 300 silver leaves 0. With less silver the click does
        // nothing.
        if (price <= Player.Instance.Silver)
        {
            Player.Instance.Silver -= price;
            var ownedchars = Player.Instance.OwnedSkins;
            ownedchars.Add(selectedCharacter.GetIndex());
            Player.Instance.OwnedSkins = ownedchars;
            buttonState = ButtonState.purchased;
            // Switching to purchased swaps the buy listener for the battle one and saves the
            // character name.
            SetButtonState();

            Player.Instance.CurrentChicken = selectedCharacter.GetIndex();
            _pickCharacter.UpdateIconsState();

            // The spend is logged as a negative value, e.g. price 300 reports -300.
            Analytics.Event("soft_currency", new Dictionary<string, object> {
                { "item_ID", "buy/skin#" + playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].charName},
                {"value", -playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].price},
                {"match_count", Player.Instance.MatchesPlayed} });

        }


    }


}
