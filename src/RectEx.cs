/*
 * Union returns the smallest rectangle that covers this rect and all given ones; for example,
 * (0,0,1,1) with (2,3,1,1) gives minimum corner (0,0) and maximum corner (3,4).
 */
using System.Linq;
using UnityEngine;

public static class RectEx
{
    public static Rect Union(this Rect rect, params Rect[] other)
    {
        if (other == null || other.Length == 0)
            return rect;
        if (other.Length == 1 && other[0] == rect)
            return rect;

        var xMin = Mathf.Min(rect.xMin, other.Select(x => x.xMin).Aggregate(Mathf.Min));
        var yMin = Mathf.Min(rect.yMin, other.Select(x => x.yMin).Aggregate(Mathf.Min));
        var xMax = Mathf.Max(rect.xMax, other.Select(x => x.xMax).Aggregate(Mathf.Max));
        var yMax = Mathf.Max(rect.yMax, other.Select(x => x.yMax).Aggregate(Mathf.Max));
        return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
    }
}
