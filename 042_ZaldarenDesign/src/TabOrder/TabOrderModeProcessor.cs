using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.TabOrder
{
    /// <summary>
    /// Tells from the gathered shapes which order a container uses: custom as soon as one shape has
    /// a custom tab index, else the default order.
    /// </summary>
    public static class TabOrderModeProcessor
    {
        public static TabOrderMode DetermineTabOrderMode(TabOrderShapeCollection shapes) =>
            AllShapes(shapes).Any(shape => shape.TabIndex >= 0) ? TabOrderMode.Custom : TabOrderMode.Default;

        private static IEnumerable<TabOrderShape> AllShapes(TabOrderShapeCollection shapes)
        {
            var lists = new List<IList<TabOrderShape>> { shapes.ShapesOnBaseSlide, shapes.ShapesOnLayout };
            lists.AddRange(shapes.ShapesOnLayers ?? []);
            lists.AddRange(shapes.ShapesOnLayoutLayers ?? []);
            return lists.Where(list => list != null).SelectMany(list => list);
        }
    }
}
