using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections.Generic;

namespace Zaldaren.Design.TabOrder
{
    public class TabOrderSlideCleanup
    {
        /// <summary>
        /// Removes any references in TabOrderForShapes for shapes that no longer exist
        /// </summary>
        /// <param name="container">The container to remove the references from</param>
        /// <param name="shapesCurrentlyInContainer">The current collection of shapes in the container to check keys against</param>
        public void RemoveStaleTabOrderValues(ITabOrderedObjectContainer container, TabOrderShapeCollection shapesCurrentlyInContainer)
        {
            // A hash set keeps the stale-key check linear in the number of stored keys rather than
            // keys times shapes.
            HashSet<string> keyCache = BuildShapeKeyHashFromCollection(shapesCurrentlyInContainer);

            // ToList materialises the stale keys first, so removing them below does not modify the
            // collection being enumerated.
            var keysNotInTheContainer = container.TabOrderForShapes.Keys.Where(shapeKey => !keyCache.Contains(shapeKey)).ToList();

            foreach (string key in keysNotInTheContainer)
            {
                container.TabOrderForShapes.RemoveShape(key);
            }
        }

        private HashSet<string> BuildShapeKeyHashFromCollection(TabOrderShapeCollection shapeCollection)
        {
            // Keys are built for every shape the container can reach: base slide, layout, slide
            // layers and layout layers. Any null list or layer counts as empty, so a stored key
            // for a shape in one of them survives cleanup.
            return new HashSet<string>(shapeCollection.ShapesOnBaseSlide
                .EmptyIfNull()
                .Concat(shapeCollection.ShapesOnLayout.EmptyIfNull())
                .Concat(shapeCollection.ShapesOnLayers.EmptyIfNull().SelectMany(layer => layer.EmptyIfNull()))
                .Concat(shapeCollection.ShapesOnLayoutLayers.EmptyIfNull().SelectMany(layer => layer.EmptyIfNull()))
                .Select(TabOrderShapeKeyBuilder.BuildTabOrderShapeKey));
        }
    }
}
