using UnityEngine;

/// <summary>
/// Which chickens (children of CharactersList) the player owns, refreshed every frame.
/// </summary>
public class BuySkin : MonoBehaviour
{
    public bool[] _isOwnedCharacter;

    private void Awake()
    {
        UpdateOwned();
    }

    private void Update()
    {
        UpdateOwned();
    }

    private void UpdateOwned()
    {
        var owned = Player.Instance.OwnedSkins;
        _isOwnedCharacter = new bool[transform.childCount];
        for (int i = 0; i < _isOwnedCharacter.Length; i++)
        {
            _isOwnedCharacter[i] = owned.Contains(i);
        }
    }
}
