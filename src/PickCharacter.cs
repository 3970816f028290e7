/*
 * Builds the character picker. Start creates one icon per available chicken inside a horizontal
 * scroll snap; each icon's button jumps to its page, and a page change toggles the character list.
 * Icons are kept in the same order as the available-chicken list, and UpdateIconsState relies on
 * that order to mark icons locked, selected and current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PickCharacter : MonoBehaviour
{
	private List<ScrollPan> _icons = new List<ScrollPan>();

	[SerializeField] private PlayerInformation playerInformation;

	[SerializeField] private GameObject iconPrefab;
	[SerializeField] private Transform iconHolder;

	[SerializeField] private CharacterSelection characterList;
    [SerializeField] private HorizontalScrollSnap _hss;


    private IEnumerator Start()
    {

        _hss.OnSelectionPageChangedEvent.AddListener(OnIconDrag);


        for ( int i = 0; i < playerInformation.characterClass.availableChikens.Count; i++)
		{
			// Icon instantiation
			var icon = Instantiate(iconPrefab);

			icon.transform.SetParent(iconHolder, false);

			var iconScript = icon.GetComponent<ScrollPan>();
			iconScript.Sprite = playerInformation.characterClass.availableChikens[i].sprite;

			// Handle onclick function for each icon
			Button iconButton = icon.AddComponent<Button>();
            // A copy made on each pass, since capturing i directly would give every button the
            // loop's final value.
            var page = i;
			iconButton.onClick.AddListener(() =>
			{
                _hss.GoToScreen(page);
            });

           _icons.Add(iconScript);
            

            _hss.AddChild(icon);
        }

		UpdateIconsState();
        // Delays the jump to the saved chicken until the end of the frame in which the icons were
        // added.
        yield return new WaitForEndOfFrame();
        _hss.GoToScreen(Player.Instance.CurrentChicken);
    }

	public void UpdateIconsState()
	{
		List<int> ownedChikensIds = Player.Instance.OwnedSkins;
		for (int i = 0; i < playerInformation.characterClass.availableChikens.Count; i++)
		{
			// This only works after Start has built the icons; before that, _icons is empty and
			// the index is out of range.
			var iconScript = _icons[i];

			// An icon is locked when the owned ids lack this chicken's charID, and locked icons
			// also get the LockedAvatarsColor tint.
			iconScript.Locked = !ownedChikensIds.Contains(playerInformation.characterClass.availableChikens[i].charID);
			iconScript.Select = i == _hss.CurrentPage;

			iconScript._iconImg.color = Color.white;
			if (!ownedChikensIds.Contains(playerInformation.characterClass.availableChikens[i].charID))
			{
				iconScript._iconImg.color = Settings.Instance.LockedAvatarsColor;
			}

			iconScript.Current = i == _hss.CurrentPage;
		}
	}


	public void OnIconDrag(int n)
	{
		characterList.Toggle(n);
	}



}
