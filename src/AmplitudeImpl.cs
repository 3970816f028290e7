/*
 * Forwards analytics events to the Amplitude SDK singleton, which is initialized with SDK logging
 * on; both Event overloads call Instance.logEvent, with or without segmentation.
 */
using System.Collections.Generic;

public class AmplitudeImpl : IAnalyticsIntegration
{
    public override string GetName() { return "Amplitude"; }

    public override void Initialize()
    {
        Amplitude amplitude = Amplitude.Instance;
        amplitude.logging = true;
        amplitude.init ("AMPLITUDE_API_KEY");
    }

    public override void Event(string eventName)
    {
        Amplitude.Instance.logEvent(eventName);
    }

    public override void Event(string eventName, Dictionary<string, object> segmentation)
    {
        Amplitude.Instance.logEvent(eventName, segmentation);
    }
}
