/*
 * Builds a tab order in two groups from one shape collection. The first group is every shape from
 * the base slide, the layout and both layer lists whose TabIndex is zero or more, sorted by that
 * index. The second group is the remaining shapes, in the order DefaultTabOrderCalculator returns.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes;

#endregion

namespace Zaldaren.Design.TabOrder;

//custom tab order calculator. Shapes that have a special tab index value are first, ordered by the 
//custom tab index value. Everything else returned in the standard Bridgewater order.
public class CustomTabOrderCalculator
{
    public IList<TabOrderShape> GetCustomTabOrder(TabOrderShapeCollection shapes)
    {
        // OrderBy is stable, so shapes that share a TabIndex keep their flattened order. For
        // example, two shapes with index 2 stay base slide before layout.
        List<TabOrderShape> specialOnes = FlattenAllShapes(shapes).Where(s => s.TabIndex >= 0)
            .OrderBy(s => s.TabIndex)
            .ToList();
        // Filtering on TabIndex < 0 keeps the two groups disjoint, so no shape appears twice. The
        // query is lazy and runs inside the AddRange below.
        IEnumerable<TabOrderShape> normalOnes =
            GetDefaultOrderedShapes(shapes).Where(s => s.TabIndex < 0);

        List<TabOrderShape> results = [];
        results.AddRange(specialOnes);
        results.AddRange(normalOnes);

        return results;
    }


    private IList<TabOrderShape> GetDefaultOrderedShapes(TabOrderShapeCollection shapes)
    {
        DefaultTabOrderCalculator calculator = new();
        return calculator.GetDefaultTabOrder(shapes);
    }

    /// <summary>
    /// Concatenates base slide, then layout, then each layout layer, then each layer. A null
    /// top-level list is skipped.
    /// </summary>
    private IList<TabOrderShape> FlattenAllShapes(TabOrderShapeCollection collection)
    {
        List<TabOrderShape> results = [];
        if (collection.ShapesOnBaseSlide != null)
        {
            results.AddRange(collection.ShapesOnBaseSlide);
        }

        if (collection.ShapesOnLayout != null)
        {
            results.AddRange(collection.ShapesOnLayout);
        }

        if (collection.ShapesOnLayoutLayers != null)
        {
            foreach (IList<TabOrderShape>? layer in collection.ShapesOnLayoutLayers)
            {
                results.AddRange(layer);
            }
        }

        if (collection.ShapesOnLayers != null)
        {
            foreach (IList<TabOrderShape>? layer in collection.ShapesOnLayers)
            {
                results.AddRange(layer);
            }
        }

        return results;
    }
}
