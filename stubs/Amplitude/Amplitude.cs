// Stand-in for the Amplitude analytics SDK: once initialized, each logged event is printed on
// one line.
using System;
using System.Collections.Generic;
using System.Linq;

public class Amplitude
{
    static Amplitude instance;

    public static Amplitude Instance
    {
        get { return instance ?? (instance = new Amplitude()); }
    }

    public bool logging;
    string apiKey;

    public void init(string apiKey)
    {
        this.apiKey = apiKey;
    }

    public void logEvent(string evt)
    {
        logEvent(evt, null);
    }

    public void logEvent(string evt, IDictionary<string, object> properties)
    {
        if (apiKey == null)
            return;
        string line = "Amplitude: " + evt;
        if (properties != null && properties.Count > 0)
            line += " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
        // This stub writes the event to the console instead of sending it to Amplitude.
        Console.WriteLine(line);
    }
}
