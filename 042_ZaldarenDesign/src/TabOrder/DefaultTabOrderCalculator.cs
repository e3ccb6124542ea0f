#region
using System.Collections.Generic;
using System.Linq;
#endregion

namespace Zaldaren.Design.TabOrder;

/// <summary>
/// The tab order a slide has when none is set: the layout's shapes and its layers' first, then the
/// slide's layers and the base slide; within each, shapes from top to bottom and left to right.
/// </summary>
public class DefaultTabOrderCalculator
{
    public IList<TabOrderShape> GetDefaultTabOrder(TabOrderShapeCollection shapes)
    {
        List<TabOrderShape> results = [];
        if (shapes.ShapesOnLayout != null)
        {
            results.AddRange(SortByLocation(shapes.ShapesOnLayout));
        }
        AddLayerShapesToResults(results, shapes.ShapesOnLayoutLayers);
        AddLayerShapesToResults(results, shapes.ShapesOnLayers);
        results.AddRange(SortByLocation(shapes.ShapesOnBaseSlide));
        return results;
    }

    protected static void AddLayerShapesToResults(List<TabOrderShape> results, IList<TabOrderShape>[] layers)
    {
        if (layers == null) return;
        foreach (IList<TabOrderShape> layer in layers)
        {
            results.AddRange(SortByLocation(layer));
        }
    }

    protected static IEnumerable<TabOrderShape> SortByLocation(IList<TabOrderShape> shapes)
    {
        return shapes == null
            ? []
            : shapes.OrderBy(s => s.GetShape().Top).ThenBy(s => s.GetShape().Left);
    }
}
