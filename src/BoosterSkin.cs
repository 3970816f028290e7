/*
 * Swaps the player to a random avatar and marks the skin booster active. Unless SkinEffectInfinite
 * is set, after SkinEffectTime real-time seconds it restores the avatar, clears the flag, updates
 * the UI and removes this component.
 */
using System.Collections;
using UnityEngine;

public class BoosterSkin : MonoBehaviour
{
    private void Start()
    {
        GameController.Instance.ChangePlayerAvatarRND();
        BoostersUI.Instance.OnSkinActivated();
        Settings.Instance.bSkinActive = true;
        
        WaitForEffect();
    }
    
    private void WaitForEffect()
    {
        if(Settings.Instance.SkinEffectInfinite)
            return;
            
        StartCoroutine(Rollback());
    }

    private IEnumerator Rollback()
    {
        yield return new WaitForSecondsRealtime(Settings.Instance.SkinEffectTime);
        Settings.Instance.bSkinActive = false;
        GameController.Instance.RevertPlayerAvatar();
        BoostersUI.Instance.OnSkinDeactivated();
        Destroy(this);
    }
}
