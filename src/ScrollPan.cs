using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One carousel icon: the chicken's sprite plus its lock, selection frame and current mark.
/// </summary>
public class ScrollPan : MonoBehaviour
{
    public Image _iconImg;
    [SerializeField] private GameObject _lock;
    [SerializeField] private GameObject _selectFrame;
    [SerializeField] private GameObject _currentMark;

    public Sprite Sprite { set { _iconImg.sprite = value; } }
    public bool Locked { set { _lock.SetActive(value); } }
    public bool Select { set { _selectFrame.SetActive(value); } }
    public bool Current { set { _currentMark.SetActive(value); } }
}
