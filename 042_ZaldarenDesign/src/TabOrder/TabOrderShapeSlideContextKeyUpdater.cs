namespace Zaldaren.Design.TabOrder
{
    public class TabOrderShapeSlideContextKeyUpdater
    {
        /// <summary>
        /// Updates the shape with a new key based on the new shape. This is required when the source and target containers
        /// are different.
        /// E.g, Copying a slide to another presentation or presentation-level background
        /// </summary>
        public void UpdateShapeKey(TabOrderShape oldShape, TabOrderShape newShape, ITabOrderedObjectContainer targetContainer)
        {
            string oldShapeKey = TabOrderShapeKeyBuilder.BuildTabOrderShapeKey(oldShape);

            // Only shapes whose old key already holds a custom tab order entry in the target are
            // renamed; shapes without an entry keep their default position.
            if (targetContainer.TabOrderForShapes.ContainsKey(oldShapeKey) == false)
            {
                return;
            }

            string newShapeKey = TabOrderShapeKeyBuilder.BuildTabOrderShapeKey(newShape);

            // The key embeds the shape's container context, so the same shape copied to another
            // container needs a new key to keep its tab index.
            targetContainer.TabOrderForShapes.RenameKey(oldShapeKey, newShapeKey);
        }
    }
}
