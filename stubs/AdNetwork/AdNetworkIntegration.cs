// Stand-in for an ad network SDK, which isn't rebuilt here: every ad type is ready once
// initialized, and showing an ad prints it and completes at once.
using System;
using System.Linq;

public class AdNetworkIntegration : IAdIntegration
{
    bool initialized;

    public override void Initialize()
    {
        initialized = true;
    }

    public override void OnUpdate()
    {
    }

    public override bool IsActive()
    {
        return true;
    }

    public override AdType GetTypeMask()
    {
        return Enum.GetValues<AdType>().Aggregate((AdType)0, (mask, t) => mask | t);
    }

    public override bool IsReady(AdType type)
    {
        return initialized;
    }

    public override void Show(AdType type, Action onComplete)
    {
        Console.WriteLine("AdNetwork: show " + type);
        onComplete?.Invoke();
    }
}
