using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design;

/// <summary>
/// Used to generate IDs for new sub slides
/// </summary>
public class SubSlideIdGenerator
{
    // ID 1-based base Zero index unless it's the base visual (0)
    public int GetDefaultIdForLayer(ISubSlide layer, IReadOnlyList<ISubSlide> allLayers)
    {
        // An existing positive Id is kept unless another layer already uses it, so pasted or
        // duplicated layers get a fresh Id. Id 0 always falls through to a new number.
        if (layer.Id > 0 && !allLayers.Any(s => s != layer && s.Id == layer.Id))
            return layer.Id;

        // The result is one more than the highest Id present. For example, with Ids 0, 2 and 5 it
        // is 6, so gaps are not reused.
        int nextId = 1;
        foreach (var other in allLayers)
        {
            if (nextId <= other.Id)
                nextId = other.Id + 1;
        }
        // An empty list gives 1, which keeps 0 for the base layer.
        return nextId;
    }

    /// <summary>
    /// Check that the given name is not the same as any other layer name
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool IsUniqueLayerName(ITimeManagerController parentSlide, ITimeManager layer, string name) => !parentSlide.GetTimeManagers().Any(s => s != layer &&
        s.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
}
