/*
 * Wraps a shape for list display, showing a shared None text for a null shape or a Guid.Empty
 * GUID.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Text;

namespace ElbeLia.Controls;

internal sealed class ShapeSelectItemWrapper
{
    public ShapeSelectItemWrapper(IShape shape)
    {
        Shape = shape;
    }

    public IShape Shape { get; }

    public override string ToString()
    {
        if (Shape is null || Shape.Guid == Guid.Empty)
        {
            return global::Zaldaren.Properties.Resources.None;
        }

        // For display name "Rectangle" and name "Title", the text becomes Rectangle "Title"; equal
        // values show once, and Fit receives the limit 40.
        var displayName = Shape.DisplayName == Shape.Name
            ? Shape.DisplayName
            : Shape.DisplayName + " \"" + Shape.Name + "\"";

        return displayName.Fit(40, true);
    }
}
