/*
 * Orders shapes with layer shapes first, then base slide and layout shapes each sorted by
 * location, then layout layer shapes last. It uses helpers inherited from
 * DefaultTabOrderCalculator.
 */
#region

using System.Collections.Generic;

#endregion

namespace Zaldaren.Design.TabOrder;

public sealed class LayoutLastTabOrderCalculator : DefaultTabOrderCalculator
{
    public IList<TabOrderShape> GetLayoutLastTabOrder(TabOrderShapeCollection shapes)
    {
        List<TabOrderShape> results = [];

        AddLayerShapesToResults(results, shapes.ShapesOnLayers);
        results.AddRange(SortByLocation(shapes.ShapesOnBaseSlide));

        if (shapes.ShapesOnLayout != null)
        {
            results.AddRange(SortByLocation(shapes.ShapesOnLayout));
        }

        AddLayerShapesToResults(results, shapes.ShapesOnLayoutLayers);
        return results;
    }
}
