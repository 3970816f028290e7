// Stand-in for the Facebook SDK for Unity: Init completes at once, and each app event is
// printed on one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string line = "Facebook: " + logEvent;
            if (parameters != null && parameters.Count > 0)
                line += " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine(line);
        }
    }
}
