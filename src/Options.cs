using System.Collections;
using UnityEngine;

public class Options : MonoBehaviour
{
    [SerializeField] private float _shakeTime = 0.3f;
    [SerializeField] private float _shakeAmount = 0.1f;

    public static Options Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void ShakeCamera()
    {
        StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        var cam = Camera.main.transform;
        var pos = cam.localPosition;
        for (float t = 0; t < _shakeTime; t += Time.deltaTime)
        {
            cam.localPosition = pos + new Vector3(Random.Range(-_shakeAmount, _shakeAmount), Random.Range(-_shakeAmount, _shakeAmount), 0);
            yield return null;
        }
        cam.localPosition = pos;
    }
}
