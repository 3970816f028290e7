/*
 * FirebaseImpl logs events to Firebase Analytics once FirebaseHolder reports the dependency check
 * as available, and it drops events before that. FirebaseHolder runs the check at most once and
 * queues the callbacks from Init calls until it succeeds; calls made after that run their callback
 * at once. If the check fails, mode stays at init and the queued callbacks never run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase;
using Firebase.Analytics;
using UnityEngine;
using Parameter = Firebase.Analytics.Parameter;

public class FirebaseImpl : IAnalyticsIntegration
{
    private bool isReady;
    
    public override void Initialize()
    {
        FirebaseHolder.Init(() =>
        {
            isReady = true;
        });
    }

    public override string GetName() { return "Firebase"; }

    public override void Event(string eventName)
    {
        if (!isReady) {
            return;
        }
        FirebaseAnalytics.LogEvent(FixEventName(eventName));
        
    }

    public override void Event(string eventName, Dictionary<string, object> segmentation)
    {
        if (!isReady) {
            return;
        }
        
        // Each segmentation value is sent as its string form.
        var fireBaseParameter = segmentation.ToList().ConvertAll(p => new Parameter(p.Key, p.Value.ToString()));
        
        FirebaseAnalytics.LogEvent(FixEventName(eventName), fireBaseParameter.ToArray());

    }
    
    private string FixEventName(string s)
    {
        // Spaces and dots become underscores, so "level.end 2" becomes "level_end_2".
        return s.Replace(' ', '_').Replace('.', '_');
    }
}

public class FirebaseHolder
{
    private static Mode mode = Mode.start;
    private static Action onComplete = () => { };

    public static void Init(Action callback)
    {
        switch (mode)
        {
            case Mode.start:
                Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
                    var dependencyStatus = task.Result;
                    if (dependencyStatus == DependencyStatus.Available)
                    {
                        // Mode is set before the queue runs, and the queue is then replaced with
                        // an empty action so that queued callbacks run only once.
                        mode = Mode.inited;
                        onComplete();
                        onComplete = () => { };
                    }
                    else
                    {
                        Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
                // This is set after the continuation is registered, and this first caller's
                // callback is then appended to the queue below.
                mode = Mode.init;
                break;
            case Mode.init:
                break;
            case Mode.inited:
                callback();
                return;
        }

        // Reached for start and init; inited has already called callback and returned.
        onComplete += callback;
    }

    private enum Mode
    {
        start,
        init,
        inited
    }
}
