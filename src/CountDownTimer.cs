using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the phoenix hatch time down in whole seconds of real time on this object's Text, then
/// clears it and removes itself.
/// </summary>
public class CountDownTimer : MonoBehaviour
{
    private IEnumerator Start()
    {
        var text = GetComponent<Text>();
        for (float t = Settings.Instance.PhoenixHatchTime; t > 0; t -= Time.unscaledDeltaTime)
        {
            text.text = Mathf.CeilToInt(t).ToString();
            yield return null;
        }
        text.text = "";
        Destroy(this);
    }
}
