/*
 * Static analytics hub that, before the first scene loads, creates and initializes one instance of
 * each type in IAnalyticsIntegration.allTypes and fans every event out to all of them. It also
 * turns logged exceptions and failed asserts into events named "Exception" or "Assert" that carry
 * the message and stack trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;

public class Analytics
{
    private static bool logging = true;
    private static List<IAnalyticsIntegration> integrations = new List<IAnalyticsIntegration>();

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Init()
    {
        Application.logMessageReceived += Log;
        
        // This runs before scene load, so the list is filled before AnaliticEventHelper reports
        // the first scene after load.
        integrations = IAnalyticsIntegration.allTypes.Select(type => (IAnalyticsIntegration) Activator.CreateInstance(type)).ToList();

        integrations.ForEach(x => x.Initialize());
    }
    
    private static void Log(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Assert)
        {
            string eventName = type.ToString();
        
            var dict = new Dictionary<string, object>();
            dict.Add("Condition",  condition);
            dict.Add("Stack Trace",  stackTrace);
        
            Event(eventName, dict);
        }
    }
        

    public static void Event(string eventName)
    {
        if (!logging) return;
        foreach (var integration in integrations)
        {
            integration.Event(eventName);
        }
    }

    public static void Event(string eventName, Dictionary<string, object> segmentation)
    {
        if (!logging) return;
        // The Version entry goes into the caller's own dictionary before that dictionary is passed
        // to each integration.
        segmentation.Add("Version", Application.version);
        foreach (var integration in integrations)
        {
            integration.Event(eventName, segmentation);
        }
    }
}
