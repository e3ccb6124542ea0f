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
    }
}
