/*
 * Shows the level number and a countdown, then fires CountFinished and hides itself; Activate
 * restarts the count.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartCounter : MonoBehaviour
{
    [SerializeField] private Text _counterText;
    [SerializeField] private Text _levelText;
    public UnityEvent CountFinished = new UnityEvent();

    float _timer;

    public void Activate()
    {
        _timer = 0;
        gameObject.SetActive(true);

    }

    private void Start()
    {
        _levelText.text = "LEVEL " + Settings.Instance._curentLevel.ToString();
    }

    private void Update()
    {
        _timer += Time.deltaTime;

        // A timer of 2.5 shows 1 and 3.2 shows Start!; from 4.0, num is -1, so the event fires and
        // the object deactivates.
        int num = 3 - (int)_timer;
        _counterText.text = num == 0 ? "Start!" : num.ToString();

        if (num == -1)
        {
            CountFinished.Invoke();
            this.gameObject.SetActive(false);
        }
    }
}
