using System;
using System.Collections.Generic;

/// <summary>
/// One analytics service; Analytics creates every concrete subclass and sends each event to all.
/// </summary>
public abstract class IAnalyticsIntegration
{
    public static IEnumerable<Type> allTypes { get { return Helper.FindInheritorTypes<IAnalyticsIntegration>(); } }

    public abstract string GetName();
    public abstract void Initialize();
    public abstract void Event(string eventName);
    public abstract void Event(string eventName, Dictionary<string, object> segmentation);
}
