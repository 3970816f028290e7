/*
 * Shows race state from GameController.Instance. Each unpaused frame, Update rewrites the HUD with
 * the player's place and the alive count. AddToLog keeps a rolling list of recent lines and
 * redraws the whole log text. ShowCompleteUI and AnimateDeath fill in their panel's text first and
 * only then make the panel visible, and Hide closes both panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Race UI: the place/alive HUD, the kill log, and the complete and death panels.
/// </summary>
public class UiController : MonoBehaviour
{
    [SerializeField] private GameObject _completePanel;
    [SerializeField] private Text _completePlaceText;
    [SerializeField] private Text _roadsCrossedText;
    [SerializeField] private GameObject _deathPanel;
    [SerializeField] private Text _deathPlaceText;
    [SerializeField] private Text _logText;
    [SerializeField] private Text _hudText;
    /// <summary>
    /// This is the most lines the log keeps: with 4, the fifth AddToLog call drops the oldest line.
    /// </summary>
    [SerializeField] private int _logLines = 4;

    private List<string> _log = new List<string>();

    private void Update()
    {
        var gc = GameController.Instance;
        // With no GameController yet, or while paused, the HUD keeps the last text it showed.
        if (gc == null || gc.Pause)
            return;

        _hudText.text = "Place " + gc.GetPlayerPos() + "/" + gc.GetTotalChickens() + "\nAlive " + gc.GetAliveChickens();
    }

    public void Hide()
    {
        _completePanel.SetActive(false);
        _deathPanel.SetActive(false);
    }

    public void ShowCompleteUI()
    {
        _completePlaceText.text = GameController.Instance.GetPlayerPos() + "/" + GameController.Instance.GetTotalChickens();
        _roadsCrossedText.text = GameController.Instance.GetPlayerRoadsCrossed().ToString();
        _completePanel.SetActive(true);
    }

    public void AnimateDeath()
    {
        // Reads the final place, not the live place that ShowCompleteUI uses.
        _deathPlaceText.text = GameController.Instance.GetFinalPlayerPos() + "/" + GameController.Instance.GetTotalChickens();
        _deathPanel.SetActive(true);
    }

    public void AddToLog(string line)
    {
        _log.Add(line);
        if (_log.Count > _logLines)
        {
            _log.RemoveAt(0);
        }
        _logText.text = string.Join("\n", _log);
    }
}
