using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.TabOrder
{
    /// <summary>
    /// Builds the key under which a shape's custom tab index is kept: the key of the container that
    /// immediately holds the shape (slide, layer or layout) and the shape's own key, so that the same
    /// shape in another container has another key.
    /// </summary>
    public static class TabOrderShapeKeyBuilder
    {
        public static string BuildTabOrderShapeKey(TabOrderShape shape) =>
            BuildTabOrderShapeKey(shape.UniqueKey, shape.ImmediateParentContainer);

        public static string BuildTabOrderShapeKey(IShape shape, ITabOrderedObjectContainer immediateParentContainer) =>
            BuildTabOrderShapeKey(shape.UniqueKey, immediateParentContainer);

        private static string BuildTabOrderShapeKey(string shapeKey, ITabOrderedObjectContainer immediateParentContainer) =>
            $"{immediateParentContainer?.UniqueKey}/{shapeKey}";

        /// <summary>
        /// The key of the container that immediately holds the shape.
        /// </summary>
        public static string BuildContainerKey(TabOrderShape shape) =>
            BuildContainerKey(shape.ImmediateParentContainer);

        /// <summary>
        /// The key of the slide, layer or layout a published slide was made from.
        /// </summary>
        public static string BuildContainerKey(bwSlideBase slide) =>
            BuildContainerKey(slide?.Tag as ITabOrderedObjectContainer);

        public static string BuildContainerKey(ITabOrderedObjectContainer container) =>
            container?.UniqueKey ?? string.Empty;

        /// <summary>
        /// The key with its leading container key (the slide it was made under) replaced by the new
        /// container's key; a key that does not start with the old container's key is returned as is.
        /// </summary>
        public static string ReplaceTopLevelParentKey(string key, string oldParentKey, ITabOrderedObjectContainer newParent) =>
            !string.IsNullOrEmpty(oldParentKey) && key.StartsWith(oldParentKey, System.StringComparison.Ordinal)
                ? BuildContainerKey(newParent) + key.Substring(oldParentKey.Length)
                : key;
    }
}
