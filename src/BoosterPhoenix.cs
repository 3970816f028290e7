/*
 * Marks the phoenix booster active, clears the second-life flag and updates the booster UI. After
 * a real-time wait it clears the active flag and removes only this component.
 */
using System.Collections;
using UnityEngine;

public class BoosterPhoenix : MonoBehaviour
{
    private void Start()
    {
        BoostersUI.Instance.OnPhoenixActivated();
        Settings.Instance.bPhoenixActive = true;
        Settings.Instance.bSecondLife = false;
        StartCoroutine(Rollback());
    }

    private IEnumerator Rollback()
    {
        // Waits the shorter of PhoenixEffectTime and BoostersLifeTime; for example, 8 and 5 give 5
        // seconds.
        if (Settings.Instance.PhoenixEffectTime <= Settings.Instance.BoostersLifeTime)
        {
            yield return new WaitForSecondsRealtime(Settings.Instance.PhoenixEffectTime);
        }
        else
        {
            yield return new WaitForSecondsRealtime(Settings.Instance.BoostersLifeTime);
        }
        BoostersUI.Instance.OnPhoenixDeactivated();
        Settings.Instance.bPhoenixActive = false;
        Destroy(this);
    }
}
