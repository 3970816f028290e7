using UnityEngine;

/// <summary>
/// Shows the chosen chicken's model, the child of CharactersList at its index.
/// </summary>
public class CharacterSelection : MonoBehaviour
{
    [SerializeField] private BuyButton _buyButton;
    [SerializeField] private PickCharacter _pickCharacter;

    private int _index;

    private void Awake()
    {
        Show(Player.Instance.CurrentChicken);
    }

    public int GetIndex()
    {
        return _index;
    }

    public void Toggle(int n)
    {
        Show(n);
        _buyButton.CheckButtonState(n);
        if (_buyButton.buttonState == BuyButton.ButtonState.purchased)
        {
            Player.Instance.CurrentChicken = n;
        }
        _pickCharacter.UpdateIconsState();
    }

    private void Show(int n)
    {
        _index = n;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == n);
        }
    }
}
