using Zaldaren.Timeline.Interfaces.Model;
using System.Collections.Generic;

namespace Zaldaren.Timeline.Model;

/// <summary>
/// Comparer for comparing two layer context instances
/// </summary>
public sealed class TimeLayerContextComparer : IComparer<ITimeLayerContext>
{
    #region IComparer Members

    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    public int Compare(ITimeLayerContext? x, ITimeLayerContext? y)
    {
        var context1 = x;
        var context2 = y;

        // Orders by StartTime only, so contexts starting together compare equal and a sort may
        // leave them in any order. Both arguments are dereferenced without a null check.
        return context1.StartTime.CompareTo(context2.StartTime);
    }

    #endregion
}
