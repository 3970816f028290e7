using UnityEngine;

/// <summary>
/// Shows one icon per active booster.
/// </summary>
public class BoostersUI : MonoBehaviour
{
    [SerializeField] private GameObject _phoenixIcon;
    [SerializeField] private GameObject _skinIcon;
    [SerializeField] private GameObject _tinyIcon;

    public static BoostersUI Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        _phoenixIcon.SetActive(false);
        _skinIcon.SetActive(false);
        _tinyIcon.SetActive(false);
    }

    public void OnPhoenixActivated() { _phoenixIcon.SetActive(true); }
    public void OnPhoenixDeactivated() { _phoenixIcon.SetActive(false); }
    public void OnSkinActivated() { _skinIcon.SetActive(true); }
    public void OnSkinDeactivated() { _skinIcon.SetActive(false); }
    public void OnTinyActivated() { _tinyIcon.SetActive(true); }
    public void OnTinyDeactivated() { _tinyIcon.SetActive(false); }
}
