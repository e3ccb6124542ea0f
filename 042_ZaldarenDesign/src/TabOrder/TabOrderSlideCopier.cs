using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.TabOrder
{
    public class TabOrderSlideCopier
    {
        /// <summary>
        /// Copies the tab order from the old slide base to the new one
        /// </summary>
        /// <param name="oldContainer">The slide base to copy from</param>
        /// <param name="newContainer">The slide base to copy to</param>
        public void CopyTabOrder(ISlideBase oldContainer, ISlideBase newContainer)
        {
            // If either slide base is not an ITabOrderedObjectContainer, the cast yields null and
            // the overload below is called with null.
            CopyTabOrder(oldContainer as ITabOrderedObjectContainer, newContainer as ITabOrderedObjectContainer);
        }

        /// <summary>
        /// Copies the tab order from the old container to the new one
        /// </summary>
        /// <param name="oldContainer">The container to copy from</param>
        /// <param name="newContainer">The container to copy to</param>
        public void CopyTabOrder(ITabOrderedObjectContainer oldContainer, ITabOrderedObjectContainer newContainer)
        {
            // Copy the layers on the slide - including the base slide
            ProcessSlideLayers(oldContainer, newContainer, ProcessSlide);

            // Copy the base slide in the old container to the base slide in the new container
            ProcessSlide(oldContainer, newContainer);
        }

        public void CopyLayoutTabOrder(ISlideBase oldSlide, ISlideBase newSlide)
        {
            // Copy the layers on the layout - including on the base slide
            ProcessSlideLayers(oldSlide as ITabOrderedObjectContainer, newSlide as ITabOrderedObjectContainer, ProcessSlideLayout);

            // Copy the base layout in the old container to the base layout in the new container
            ProcessSlideLayout(oldSlide as ITabOrderedObjectContainer, newSlide as ITabOrderedObjectContainer);
            
        }

        /// <summary>
        /// Processes the layers of a container, copying the layer on the slide and layout tab orders between the layers
        /// </summary>
        private void ProcessSlideLayers(ITabOrderedObjectContainer oldContainer, ITabOrderedObjectContainer newContainer, Action<ITabOrderedObjectContainer, ITabOrderedObjectContainer, ITabOrderedObjectContainer, ITabOrderedObjectContainer> processAction)
        {
            IList<ITabOrderedObjectContainer> oldLayers = oldContainer.GetLayersForTabOrder();
            IList<ITabOrderedObjectContainer> newLayers = newContainer.GetLayersForTabOrder();

            // Layers are paired by index, so the old and new slides must list layers in the same
            // order; the loop reads both lists at the same index and stops at the end of the
            // shorter list.
            for (int i = 0; i < newLayers.Count && i < oldLayers.Count; i++)
            {
                ITabOrderedObjectContainer oldLayer = oldLayers[i];
                ITabOrderedObjectContainer newLayer = newLayers[i];

                // The parent slides are passed as context so layer shape keys are built against
                // the slide that owns the tab order.
                processAction(oldLayer, newLayer, oldContainer, newContainer);
            }
        }

        /// <summary>
        /// Copies the slide tab order between the containers and, when they share a layout, the layout tab order too
        /// </summary>
        private void ProcessSlide(ITabOrderedObjectContainer oldImmediateParentContainer, ITabOrderedObjectContainer newImmediateParentContainer, ITabOrderedObjectContainer sourceSlide = null, ITabOrderedObjectContainer targetSlide = null)
        {
            // Copy the indexes on the slide
            CopyTabIndexes(GetTabOrderShapesOnBaseSlide(oldImmediateParentContainer), 
                GetTabOrderShapesOnBaseSlide(newImmediateParentContainer), 
                oldImmediateParentContainer, newImmediateParentContainer, sourceSlide, targetSlide);

            // We can only safely copy the layout view orders if the layouts are the same
            if (ContainersHaveSameLayout(oldImmediateParentContainer, newImmediateParentContainer))
            {
                // Layout keys are shared by every slide using that layout, so copying them across
                // different layouts would attach indexes to unrelated shapes.
                ProcessSlideLayout(oldImmediateParentContainer, newImmediateParentContainer, sourceSlide, targetSlide);
            }
        }
        
        private bool ContainersHaveSameLayout(ITabOrderedObjectContainer containerA, ITabOrderedObjectContainer containerB)
        {
            ISlideBase slideA = containerA as ISlideBase;
            ISlideBase slideB = containerB as ISlideBase;

            if (slideA == null || slideB == null)
            {
                return false;
            }

            // Reference equality is used, so two layouts with the same content but different
            // instances count as different; a null layout never matches.
            return slideA.Layout != null && ReferenceEquals(slideA.Layout, slideB.Layout);
        }

        private void ProcessSlideLayout(ITabOrderedObjectContainer oldImmediateParentContainer, ITabOrderedObjectContainer newImmediateParentContainer, ITabOrderedObjectContainer sourceSlide = null, ITabOrderedObjectContainer targetSlide = null)
        {
            // With no enclosing slide, the container itself is the context for the layout keys.
            ITabOrderedObjectContainer sourceLayout = sourceSlide ?? oldImmediateParentContainer;
            ITabOrderedObjectContainer targetLayout = targetSlide ?? newImmediateParentContainer;

            // Copy the shapes on the layers on layout
            IList<ITabOrderedObjectContainer> oldLayersOnLayout = oldImmediateParentContainer.GetLayersOnLayoutForTabOrder();
            IList<ITabOrderedObjectContainer> newLayersOnLayout = newImmediateParentContainer.GetLayersOnLayoutForTabOrder();

            // Layout layers are paired by index only when both sides have the same count;
            // otherwise their tab order is left as it is.
            if (oldLayersOnLayout.Count == newLayersOnLayout.Count)
            {
                for (int i = 0; i < newLayersOnLayout.Count; i++)
                {
                    CopyTabIndexes(GetTabOrderShapesOnBaseSlide(oldLayersOnLayout[i]),
                        GetTabOrderShapesOnBaseSlide(newLayersOnLayout[i]), oldLayersOnLayout[i],
                        newLayersOnLayout[i], sourceLayout, targetLayout);
                }
            }

            // Copy the indexes on the layout
            CopyTabIndexes(GetTabOrderShapesOnLayout(oldImmediateParentContainer),
                GetTabOrderShapesOnLayout(newImmediateParentContainer),
                oldImmediateParentContainer, newImmediateParentContainer, sourceLayout,targetLayout);
        }
        
        private IList<IShape> GetTabOrderShapesOnBaseSlide(ITabOrderedObjectContainer immediateParentContainer)
        {
            return TabOrderShapeGatherer.GetTabOrderShapesInContainer(immediateParentContainer).ShapesOnBaseSlide
                .Select(tabOrderShape => tabOrderShape.GetShape()).ToList();
        }

        private IList<IShape> GetTabOrderShapesOnLayout(ITabOrderedObjectContainer immediateParentContainer)
        {
            return TabOrderShapeGatherer.GetTabOrderShapesInContainer(immediateParentContainer).ShapesOnLayout
                .Select(tabOrderShape => tabOrderShape.GetShape()).ToList();
        }
        
        /// <summary>
        /// Copies the tab indexes of the shapes between the two containers
        /// </summary>
        /// <param name="oldShapes">The shapes in the old container</param>
        /// <param name="newShapes">The shapes in the new container</param>
        /// <param name="oldImmediateParentContainer">The old immediate parent container</param>
        /// <param name="newImmediateParentContainer">The new immediate parent container</param>
        private void CopyTabIndexes(IList<IShape> oldShapes, IList<IShape> newShapes,
            ITabOrderedObjectContainer oldImmediateParentContainer,
            ITabOrderedObjectContainer newImmediateParentContainer,
            ITabOrderedObjectContainer oldTabOrderContextContainer = null,
            ITabOrderedObjectContainer newTabOrderContextContainer = null)
        {
            // Without an explicit context the shape's own parent holds its tab order entries.
            oldTabOrderContextContainer ??= oldImmediateParentContainer;
            newTabOrderContextContainer ??= newImmediateParentContainer;

            // Only copy the tab indexes if there is an exact mapping between the old and new shapes
            // and there are custom values declared
            if (oldShapes.Count != newShapes.Count || !newTabOrderContextContainer.TabOrderForShapes.HasCustomTabOrderDefined())
            {
                return;
            }

            TabOrderShapeSlideContextKeyUpdater tabOrderShapeSlideContextKeyUpdater = new TabOrderShapeSlideContextKeyUpdater();

            for (int i = 0; i < newShapes.Count; i++)
            {
                IShape oldShape = oldShapes[i];
                IShape newShape = newShapes[i];

                // Must be capable of tab stopping
                if (TabOrderShapeGatherer.ShapeCanTabStop(newShape) == false)
                {
                    continue;
                }

                var oldTabOrderContextShape = new TabOrderShape(oldShape, oldImmediateParentContainer, oldTabOrderContextContainer);
                var newTabOrderContextShape = new TabOrderShape(newShape, newImmediateParentContainer, newTabOrderContextContainer);

                // Renames the entry in the target from the old shape's key to the new shape's key,
                // so the copied shape takes over the old shape's index.
                tabOrderShapeSlideContextKeyUpdater.UpdateShapeKey(oldTabOrderContextShape, newTabOrderContextShape, newTabOrderContextContainer);
            }
        }
    }
}
