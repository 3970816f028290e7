/*
 * Keeps one persistent ad manager that builds an integration for each type in
 * IAdIntegration.allTypes and ticks them every frame. Show requests go to a randomly picked
 * integration that is active, shares a bit with the requested AdType mask and reports itself
 * ready. In the editor, integrations are created but never initialized, and ShowAds completes at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Kept across scene loads as the single ad entry point; only the first instance builds and
/// initializes integrations, and a later copy destroys itself.
/// </summary>
public class Advertising : MonoBehaviour
{
    private List<IAdIntegration> integrations;

    public static Advertising main { get; private set; }
    
    void Awake()
    {
        if (main == null)
        {
            main = this;
            DontDestroyOnLoad(gameObject);
            
            // Instances come from parameterless constructors, and the null filter drops any that
            // come back null.
            integrations = IAdIntegration.allTypes.Select(type => (IAdIntegration) Activator.CreateInstance(type))
                .Where(x => x != null).ToList();

            if (!Application.isEditor)
            {
                integrations.ForEach(x => x.Initialize());
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        integrations.ForEach(x => x.OnUpdate());
    }

    public bool IsAdReady(AdType type)
    {
        return integrations.Any(x => x.IsActive() && (x.GetTypeMask() & type) != 0 && x.IsReady(type));
    }
    
    
    public void ShowAds(AdType type, Action onComplete = null)
    {
        if (Application.isEditor)
        {
            onComplete?.Invoke();
            return;
        }
        // Uses the same filter as IsAdReady; if nothing qualifies, no ad is shown and onComplete
        // is not invoked.
        var adIntegration = integrations.Where(x => x.IsActive() && (x.GetTypeMask() & type) != 0 && x.IsReady(type)).ToList();
        if (adIntegration.Count > 0)
        {
            ShowAds(adIntegration.Random(), type, onComplete);
        }
    }

    private void ShowAds(IAdIntegration adIntegration, AdType type, Action onComplete)
    {
        adIntegration.Show(type, onComplete);
    }
}
