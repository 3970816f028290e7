using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as example/ joins it: a fresh engine, the example's scenes, a seeded Random and
/// scene 0 loaded. The console is captured so the SDK stand-ins' lines can be read.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter _console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(Output);
        StandIn.Reset();
        SpyAnalytics.Events.Clear();
        UnityEngine.Random.InitState(1);
        Scenes.Setup();
        StandIn.Start();
    }

    protected static void Do(params string[] commands)
    {
        foreach (var c in commands) Program.Execute(c);
    }

    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static string Text(string name) { return Find<UnityEngine.UI.Text>(name).text; }
    protected static IEnumerable<T> All<T>() { return StandIn.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null); }

    public void Dispose() { Console.SetOut(_console); }
}

/// <summary>An analytics integration of the tests' own: Analytics creates it with the others.</summary>
public class SpyAnalytics : IAnalyticsIntegration
{
    public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();
    public override string GetName() { return "Spy"; }
    public override void Initialize() { }
    public override void Event(string eventName) { Events.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, null)); }
    public override void Event(string eventName, Dictionary<string, object> segmentation) { Events.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, segmentation)); }
    public static Dictionary<string, object> Last(string name) { return Events.Last(e => e.Key == name).Value; }
}
