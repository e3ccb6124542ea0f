/*
 * Walks an already ordered list of shapes and writes consecutive publish tab indexes into each
 * shape's TabIndexesToPublish, under a key built from that shape's tab-order context container.
 * One running counter is passed by ref through every helper. It is shared by a shape, the shapes
 * in its states and the controls nested inside it, so those nested shapes are numbered right after
 * their parent and before the next shape in the list. State shapes and sorted interaction children
 * are put in order by DefaultTabOrderCalculator. Nested shapes that are not accessible are written
 * as -1 and use up no number.
 */
namespace Zaldaren.Design.TabOrder
{
    using System.Collections.Generic;
    using System.Linq;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Model;

    public class TabOrderPublisher
    {
        /// <summary>
        /// One calculator instance is reused to order both state shapes and sorted interaction
        /// children.
        /// </summary>
        private readonly DefaultTabOrderCalculator tabOrderCalculator = new();

        /// <summary>
        /// The call order inside the loop sets the numbering. Example, with no range-assigning
        /// shapes: if A has two accessible state shapes and B follows, A gets 0, its state shapes
        /// get 1 and 2, and B gets 3.
        /// </summary>
        public void AssignTabOrderForPublish(IList<TabOrderShape> orderedShapes)
        {
            // The counter restarts at zero on each call, and an empty list writes nothing.
            int nextTabIndex = 0;
            foreach (TabOrderShape tabOrderShape in orderedShapes)
            {
                IShape shape = tabOrderShape.GetShape();
                // The indexes are read back per published slide (Shape.GetTabIndexForPublish), so they are
                // kept under the key of the slide being ordered.
                string shapeKey = TabOrderShapeKeyBuilder.BuildContainerKey(tabOrderShape.TabOrderContextContainer);
                // An interaction parent still takes an index here before
                // AssignTabOrderToInteractionControls marks it not accessible to publish.
                this.SetAndIncrementTabIndexValue(shapeKey, shape, ref nextTabIndex);

                this.AssignTabOrderToShapesInStates(shapeKey, tabOrderShape, shape, ref nextTabIndex);
                this.AssignTabOrderToInteractionControls(shapeKey, tabOrderShape, shape, ref nextTabIndex);
            }
        }

        /// <summary>
        /// Shapes without states are left alone. Otherwise each state that holds shapes is numbered
        /// in turn, continuing the shared counter.
        /// </summary>
        private void AssignTabOrderToShapesInStates(string shapeKey, TabOrderShape parentTabOrderShape, IShape parentShape, ref int nextTabIndex)
        {
            if (!parentShape.HasStates)
            {
                return;
            }

            foreach (IShapeState state in parentShape.States.AsReadOnly())
            {
                IShapeCollection statesShapes = state.Shapes;
                if (statesShapes.Any())
                {
                    IShape defaultShape = state.DefaultShape;
                    this.AssignTabIndexesToShapeStates(shapeKey, parentTabOrderShape, statesShapes, defaultShape, ref nextTabIndex);
                }
            }
        }

        /// <summary>
        /// Only IInteraction shapes with a non-null Children list get here. The interaction itself
        /// is flagged not accessible to publish, and its flattened descendants are published
        /// instead.
        /// </summary>
        private void AssignTabOrderToInteractionControls(string shapeKey, TabOrderShape parentTabOrderShape, IShape parentShape, ref int nextTabIndex)
        {
            if (parentShape.Children == null || !(parentShape is IInteraction))
            {
                return;
            }

            parentShape.IsAccessibleToPublish = false;

            List<IShape> children = new();
            // Collects depth-first, so each child is followed directly by all of its descendants.
            this.GetInteractionChildren(parentShape, children);

            IEnumerable<TabOrderShape> sortedChildren = this.SortInteractionChildrenForTabOrder(parentShape as IInteraction, children, parentTabOrderShape);
            // When the interaction is not accessible, every child is hidden from publishing with
            // index -1 and the counter does not move.
            if (!parentShape.IsAccessible)
            {
                foreach (TabOrderShape childrenShape in sortedChildren)
                {
                    IShape shape = childrenShape.GetShape();
                    shape.IsAccessibleToPublish = false;
                    shape.TabIndexesToPublish.SetTabIndex(shapeKey, -1);
                }
            }
            else
            {
                this.AssignTabIndexesToInteractionControls(shapeKey, sortedChildren, ref nextTabIndex);
            }
        }

        /// <summary>
        /// In None mode every flattened child is kept in collection order, with no ShapeCanTabStop
        /// filter. In sorted mode, children that cannot take a tab stop are dropped and receive no
        /// index.
        /// </summary>
        private IEnumerable<TabOrderShape> SortInteractionChildrenForTabOrder(IInteraction parentInteraction, IEnumerable<IShape> children, TabOrderShape parentTabOrderShape)
        {
            // Without sorting
            if (parentInteraction.TabOrderChildSortingMode == TabOrderSortingMode.None)
            {
                // Children reuse the parent's containers, so their keys and equality line up with
                // the parent's.
                return children.Select(s => new TabOrderShape(s, parentTabOrderShape.ImmediateParentContainer, parentTabOrderShape.TabOrderContextContainer));
            }

            // With sorting
            TabOrderShapeCollection tabOrderShapeCollection = this.BuildTabOrderShapeCollection(
                children,
                null,
                parentTabOrderShape);
            IEnumerable<TabOrderShape> tabOrderForShapes = this.tabOrderCalculator.GetDefaultTabOrder(tabOrderShapeCollection);
            return tabOrderForShapes;
        }

        private void GetInteractionChildren(IShape parent, List<IShape> childrenCollection)
        {
            // A null or empty child list ends this branch of the recursion.
            if (parent.Children == null || parent.Children.Count < 1)
            {
                return;
            }

            foreach (IShape child in parent.Children)
            {
                childrenCollection.Add(child);

                // Recurse through children
                if (child.Children != null && child.Children.Count > 0)
                {
                    this.GetInteractionChildren(child, childrenCollection);
                }
            }
        }

        /// <summary>
        /// Each child is flagged accessible to publish and numbered; the child's own IsAccessible
        /// is not checked here.
        /// </summary>
        private void AssignTabIndexesToInteractionControls(
            string shapeKey,
            IEnumerable<TabOrderShape> childrenShapes,
            ref int nextTabIndex)
        {
            foreach (TabOrderShape tabOrderShape in childrenShapes)
            {
                IShape shape = tabOrderShape.GetShape();
                shape.IsAccessibleToPublish = true;

                this.SetAndIncrementTabIndexValue(shapeKey, shape, ref nextTabIndex);
            }
        }

        /// <summary>
        /// The state's default shape is filtered out and gets no index from here. Example with the
        /// calculator returning X, Y, Z, where Y is not accessible and the counter is 5: X gets 5,
        /// Y gets -1, and Z gets 6.
        /// </summary>
        private void AssignTabIndexesToShapeStates(
            string shapeKey,
            TabOrderShape parentTabOrderShape,
            IEnumerable<IShape> children,
            IShape defaultShapeForState,
            ref int nextTabIndex)
        {
            TabOrderShapeCollection tabOrderShapeCollection = this.BuildTabOrderShapeCollection(
                children,
                s => s != defaultShapeForState,
                parentTabOrderShape);
            IEnumerable<TabOrderShape> tabOrderForShapes = this.tabOrderCalculator.GetDefaultTabOrder(tabOrderShapeCollection);

            foreach (TabOrderShape tabOrderShape in tabOrderForShapes)
            {
                IShape shape = tabOrderShape.GetShape();
                if (shape.IsAccessible == false)
                {
                    shape.IsAccessibleToPublish = false;
                    shape.TabIndexesToPublish.SetTabIndex(shapeKey, -1);
                    continue;
                }

                shape.IsAccessibleToPublish = true;
                this.SetAndIncrementTabIndexValue(shapeKey, shape, ref nextTabIndex);
            }
        }

        /// <summary>
        /// Only ShapesOnBaseSlide is filled. Shapes must pass ShapeCanTabStop, and a null filter
        /// adds no further condition.
        /// </summary>
        private TabOrderShapeCollection BuildTabOrderShapeCollection(
            IEnumerable<IShape> shapes,
            System.Func<IShape, bool> shapeFilter,
            TabOrderShape parentTabOrderShape)
        {
            return new TabOrderShapeCollection
            {
                ShapesOnBaseSlide = shapes.Where(s => TabOrderShapeGatherer.ShapeCanTabStop(s) && (shapeFilter == null || shapeFilter(s)))
                    .Select(s => new TabOrderShape(s, parentTabOrderShape.ImmediateParentContainer, parentTabOrderShape.TabOrderContextContainer))
                    .ToList()
            };
        }

        /// <summary>
        /// Writes the current value and then advances the counter. A range-assigning shape reserves
        /// a block just after its own index. Example: counter 4, and the shape needs 3 indexes, so
        /// the shape gets 4, StartingTabIndex becomes 5, and the next shape gets 8.
        /// </summary>
        private void SetAndIncrementTabIndexValue(string shapeKey, IShape shape, ref int nextTabIndex)
        {
            shape.TabIndexesToPublish.SetTabIndex(shapeKey, nextTabIndex);
            nextTabIndex++;
            if (shape is IRangeTabOrderAssignment rangeAssignment)
            {
                rangeAssignment.StartingTabIndex = nextTabIndex;

                int tabIndexRange = rangeAssignment.GetRequiredTabIndexCount();
                nextTabIndex = nextTabIndex + tabIndexRange;
            }
        }
    }
}
