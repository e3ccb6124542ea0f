

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Single collaborator responsible for converting one shape into another while preserving the legacy change-type behaviour.
/// </summary>
public static class ShapeTypeChange
{
    /// <summary>
    /// Replaces the specified shape with a new shape of the requested type, migrating cloneable properties from the original shape.
    /// </summary>
    /// <param name="source">The shape to replace.</param>
    /// <param name="replacement">The replacement shape instance.</param>
    /// <returns>The replacement shape after property migration.</returns>
    public static IShape Replace(IShape source, IShape replacement)
    {
        // Copying properties first lets the painter state and any reset act on the migrated
        // values.
        replacement.CopyFrom(source);
        replacement.SetPainterState(source.GetPainterState(false));

        if (replacement is INeedChangeShapeReset needChangeShapeReset)
        {
            // The reset runs after the copy so type-specific state can override values copied from
            // the source.
            needChangeShapeReset.ChangeShapeReset();
        }
        // The source is deleted last, after everything has been read from it, and with ChangeType
        // as the reason.
        source.Delete(DeleteReason.ChangeType);

        return replacement;
    }
}
