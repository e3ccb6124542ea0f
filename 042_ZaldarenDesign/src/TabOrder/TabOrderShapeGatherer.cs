/*
 * Collects the shapes of a container that take part in tab order and wraps them as TabOrderShape,
 * grouped into a TabOrderShapeCollection. A shape is kept only if it passes ShapeCanTabStop and
 * its topmost ancestor is not an interaction. Each kept shape is followed by any tab-order
 * children it exposes through IShapeWithDummyChildren. Layers are gathered one list per layer,
 * with each layer as the immediate parent and the outer container as the tab-order context.
 * TabOrderPublisher also calls ShapeCanTabStop to filter state shapes and sorted interaction
 * children.
 */
namespace Zaldaren.Design.TabOrder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Controls;
    using Zaldaren.Design.Shapes.MotionPaths;
    using Zaldaren.Model;
    using Zaldaren.Timeline.Model;

    public static class TabOrderShapeGatherer
    {
        /// <summary>
        /// For base-slide and layout shapes, the container is both the immediate parent and the
        /// tab-order context.
        /// </summary>
        public static TabOrderShapeCollection GetTabOrderShapesInContainer(ITabOrderedObjectContainer container)
        {
            IList<TabOrderShape>[] allShapesOnLayers = GetShapesOnLayers(
                container.GetLayersForTabOrder(),
                container);
            IList<TabOrderShape>[] allShapesOnLayoutLayers = GetShapesOnLayers(
                container.GetLayersOnLayoutForTabOrder(),
                container);

            return new TabOrderShapeCollection
            {
                ShapesOnLayers = allShapesOnLayers,
                ShapesOnBaseSlide = container.GetShapesOnSlide()
                    .Where(shape => FilterShapesForTabOrderSelection(shape))
                    .SelectMany(s => GetTabOrderShapes(s, container, container))
                    .ToList(),

                ShapesOnLayoutLayers = allShapesOnLayoutLayers,
                ShapesOnLayout = container.GetShapesOnLayout()
                   .Where(shape => FilterShapesForTabOrderSelection(shape))
                   .SelectMany(s => GetTabOrderShapes(s, container, container))
                   .ToList()
            };
        }

        /// <summary>
        /// Returns one list per layer at the same position as in layers, or an empty array when
        /// layers is null or empty. includePlaceHolders applies to the layer's own shapes and
        /// includePlayerHoldersOnLayout to its layout shapes.
        /// </summary>
        public static IList<TabOrderShape>[] GetShapesOnLayers(
            IList<ITabOrderedObjectContainer> layers,
            ITabOrderedObjectContainer tabOrderContextContainer,
            bool includeLayout = true,
            bool includePlaceHolders = false,
            bool includePlayerHoldersOnLayout = false)
        {
            if (layers == null || layers.Count <= 0)
            {
                return Array.Empty<IList<TabOrderShape>>();
            }

            IList<TabOrderShape>[] shapesOnLayers = new IList<TabOrderShape>[layers.Count];
            for (int i = 0; i < layers.Count; i++)
            {
                // The lambdas capture the loop variable i. ToList runs them at once, while i still
                // holds this iteration's value; deferring the query would read a later i.
                List<TabOrderShape> shapesOnLayer = layers[i]
                    .GetShapesOnSlide()
                    .Where(shape => FilterShapesForTabOrderSelection(shape, includePlaceHolders))
                    .SelectMany(s => GetTabOrderShapes(s, layers[i], tabOrderContextContainer))
                    .ToList();

                // Add the layout shapes
                if (includeLayout)
                {
                    List<TabOrderShape> shapesOnLayout = layers[i]
                        .GetShapesOnLayout()
                        .Where(shape => FilterShapesForTabOrderSelection(shape, includePlayerHoldersOnLayout))
                        .SelectMany(s => GetTabOrderShapes(s, layers[i], tabOrderContextContainer))
                        .ToList();
                    // A layer's layout shapes come after its own shapes.
                    shapesOnLayer.AddRange(shapesOnLayout);
                }

                shapesOnLayers[i] = shapesOnLayer;
            }

            return shapesOnLayers;
        }

        public static bool FilterShapesForTabOrderSelection(IShape shape, bool includePlaceHolder = false)
        {
            return ShapeCanTabStop(shape, includePlaceHolder) && !ShapeIsInInteractionControl(shape);
        }

        /// <summary>
        /// The placeholder flag is checked first, so allowed placeholders pass before the exclusion
        /// rule below.
        /// </summary>
        public static bool ShapeCanTabStop(IShape shape, bool includePlaceHolder = false)
        {
            //Include placeholders only for layout instances
            if (includePlaceHolder && shape is IPlaceholder)
            {
                return true;
            }

            //Ignore Placeholders when in a layout. They can't be influenced by the tabindex
            //Ignore Sounds
            //Ignore Likert Scale Bars
            //Ignore Motion paths            
            if (shape is IPlaceholder || shape is ISound || shape is ILikertScaleShape || shape is IMotionPath)
            {
                return false;
            }

            // Interactions set to NeverStop never take a tab stop.
            if (shape is IInteraction interaction && interaction.TabStopBehavior == InteractionTabStopBehavior.NeverStop)
            {
                return false;
            }

            if (shape is ILikertScaleLabelShape && shape.Hidden)
            {
                // Likert Label Shapes might be cloned and don't get their visibility set correctly
                // this is more of a temporary patch for malformed DB entries
                return false;
            }

            return true;
        }

        private static bool ShapeIsInInteractionControl(IShape shape)
        {
            // Tests the topmost ancestor, not the direct parent. A shape with no parent yields
            // null, so it counts as outside any interaction.
            return GetParent(shape) is IInteraction;
        }

        /// <summary>
        /// Follows Parent links up to the root and returns that root, or null when the shape has no
        /// parent.
        /// </summary>
        private static IShape GetParent(IShape shape)
        {
            IShape parent = shape.Parent;
            IShape possibleParent = null;
            while (parent != null)
            {
                possibleParent = parent;
                parent = parent.Parent;
            }

            return possibleParent;
        }

        /// <summary>
        /// The shape comes first, then its tab-order children, and all share the same two
        /// containers.
        /// </summary>
        private static IEnumerable<TabOrderShape> GetTabOrderShapes(
            IShape s,
            ITabOrderedObjectContainer immediateParentContainer,
            ITabOrderedObjectContainer tabOrderContextContainer)
        {
            List<TabOrderShape> returnShapes = new()
            {
                new TabOrderShape(s, immediateParentContainer, tabOrderContextContainer),
            };

            // For shapes that are not IShapeWithDummyChildren, the null-conditional cuts off the
            // whole chain and childShapes stays null.
            List<TabOrderShape> childShapes = (s as IShapeWithDummyChildren)?.GetChildrenForTabOrder()
                .Select(child => new TabOrderShape(child, immediateParentContainer, tabOrderContextContainer))
                .ToList();

            if (childShapes is not null && childShapes.Any())
            {
                returnShapes.AddRange(childShapes);
            }

            return returnShapes;
        }
    }
}
