using System;
using System.Collections.Generic;

[Flags]
public enum AdType
{
    Regular = 1
}

/// <summary>
/// One ad network; Advertising creates every concrete subclass and shows ads through a ready one.
/// </summary>
public abstract class IAdIntegration
{
    public static IEnumerable<Type> allTypes { get { return Helper.FindInheritorTypes<IAdIntegration>(); } }

    public abstract void Initialize();
    public abstract void OnUpdate();
    public abstract bool IsActive();
    public abstract AdType GetTypeMask();
    public abstract bool IsReady(AdType type);
    public abstract void Show(AdType type, Action onComplete);
}
