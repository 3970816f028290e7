using System.Collections.Generic;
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
    }
}
