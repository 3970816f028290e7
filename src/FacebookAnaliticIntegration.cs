/*
 * Sends analytics events to the Facebook SDK, initializing it if needed and activating the app
 * once it is ready; events that arrive before initialization are dropped.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookAnaliticIntegration : IAnalyticsIntegration
{
    public override void Initialize()
    {
        if (FB.IsInitialized) {
            FB.ActivateApp();
        } else {
            FB.Init(FB.ActivateApp);
        }
    }

    public override string GetName() { return "Facebook"; }

    public override void Event(string eventName)
    {
        if (!FB.IsInitialized) {
            return;
        }
        
        FB.LogAppEvent(eventName);
    }

    public override void Event(string eventName, Dictionary<string, object> segmentation)
    {
        if (!FB.IsInitialized) {
            return;
        }
        
        // The 0 is the value-to-sum argument, and the dictionary becomes the event parameters.
        FB.LogAppEvent(eventName, 0f, segmentation);
    }
}
