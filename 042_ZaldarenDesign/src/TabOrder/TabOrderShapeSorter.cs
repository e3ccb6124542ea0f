using System;
using System.Collections.Generic;

namespace Zaldaren.Design.TabOrder
{
    public static class TabOrderShapeSorter
    {
        /// <summary>
        /// Orders the shapes in the passed container based on the tab order mode
        /// </summary>
        /// <param name="shapeContainer">The slide or layout containing the shapes to sort</param>
        /// <returns>The ordered shapes</returns>
        public static IList<TabOrderShape> GetOrderedShapes(ITabOrderedObjectContainer shapeContainer)
        {
            TabOrderShapeCollection tabOrderShapes = TabOrderShapeGatherer.GetTabOrderShapesInContainer(shapeContainer);

            // The mode is derived from the gathered shapes themselves, so the same container can
            // sort differently once custom values are added or removed.
            TabOrderMode tabOrderMode = TabOrderModeProcessor.DetermineTabOrderMode(tabOrderShapes);

            return GetOrderedShapes(tabOrderShapes, tabOrderMode);
        }

        /// <summary>
        /// Orders the passed shapes based on the passed tab order mode
        /// </summary>
        /// <param name="shapes">The shapes to order</param>
        /// <param name="mode">The mode to use to order them</param>
        /// <exception cref="NotImplementedException"></exception>
        public static IList<TabOrderShape> GetOrderedShapes(TabOrderShapeCollection shapes, TabOrderMode mode)
        {
            IList<TabOrderShape> orderedShapes;
            // Each mode has its own calculator; a new TabOrderMode value must get a case here or
            // sorting throws.
            switch (mode)
            {
                case TabOrderMode.Default:
                    orderedShapes = new DefaultTabOrderCalculator().GetDefaultTabOrder(shapes);
                    break;

                case TabOrderMode.Custom:
                    orderedShapes = new CustomTabOrderCalculator().GetCustomTabOrder(shapes);
                    break;

                case TabOrderMode.LayoutLast:
                    orderedShapes = new LayoutLastTabOrderCalculator().GetLayoutLastTabOrder(shapes);
                    break;

                default:
                    throw new NotImplementedException($"TabOrderShapeSorter.GetOrderShapes() does not implement {mode}");
            }

            return orderedShapes;
        }
    }
}
