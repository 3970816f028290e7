/*
 * Checks that one event reaches the spy and the printed integrations with Version added, and that
 * Firebase, once ready, gets spaces and dots turned into underscores.
 */
using System.Collections.Generic;
using System.Threading;
using Xunit;

public class AnalyticsTests : GameTest
{
    [Fact]
    public void EventReachesEveryIntegrationWithVersion()
    {
        Analytics.Event("probe", new Dictionary<string, object> { { "id", 7 } });

        Assert.Equal("1.0", SpyAnalytics.Last("probe")["Version"]);
        Assert.Contains("Amplitude: probe id=7, Version=1.0", Output.ToString());
        Assert.Contains("Facebook: probe id=7, Version=1.0", Output.ToString());

        // Sends "ready" every 10 ms, for up to two seconds, until Firebase prints it.
        SpinWait.SpinUntil(() => { Thread.Sleep(10); Analytics.Event("ready"); return Output.ToString().Contains("Firebase: ready"); }, 2000);
        Analytics.Event("Level Start.1", new Dictionary<string, object> { { "id", 7 } });
        Assert.Contains("Firebase: Level_Start_1 id=7, Version=1.0", Output.ToString());
    }
}
