/*
 * Shrinks the object to TinyScaleMultiplier over one second while applying the speed boost, then
 * holds the effect for TinyEffectTime real-time seconds after the shrink. Afterwards it resets the
 * boost to 1, tweens the scale back to 1 and removes this component.
 */
using System.Collections;
using UnityEngine;

public class BoosterTiny : MonoBehaviour
{
    private void Start()
    {
        BoostersUI.Instance.OnTinyActivated();
        Settings.Instance.bTinyActive = true;
        Settings.Instance.PlayerSpeedBoost = Settings.Instance.TinySpeedupMultiplier;
        LeanTween
            .scale(gameObject,
                new Vector3(Settings.Instance.TinyScaleMultiplier, Settings.Instance.TinyScaleMultiplier,
                    Settings.Instance.TinyScaleMultiplier), 1f).setEase(LeanTweenType.easeInExpo).setDelay(0f)
            .setOnComplete(WaitForEffect);
    }
    
    private void WaitForEffect()
    {
        StartCoroutine(Rollback());
    }

    private IEnumerator Rollback()
    {
        yield return new WaitForSecondsRealtime(Settings.Instance.TinyEffectTime);
        Settings.Instance.bTinyActive = false;
        BoostersUI.Instance.OnTinyDeactivated();
        Settings.Instance.PlayerSpeedBoost = 1f;
        LeanTween
            .scale(gameObject, new Vector3(1, 1, 1), 0.5f).setEase(LeanTweenType.easeInExpo);
        // Only the component is destroyed, so the scale tween on the GameObject keeps running.
        Destroy(this);
    }
}
