using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the road-crossed message for a moment on each Play.
/// </summary>
public class RoadCrossedAnimator : MonoBehaviour
{
    [SerializeField] private GameObject _message;
    [SerializeField] private float _showTime = 1;

    private void Awake()
    {
        _message.SetActive(false);
    }

    public void Play()
    {
        StopAllCoroutines();
        StartCoroutine(Show());
    }

    private IEnumerator Show()
    {
        _message.SetActive(true);
        yield return new WaitForSeconds(_showTime);
        _message.SetActive(false);
    }
}
