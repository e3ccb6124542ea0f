/*
 * Layout engine for group containers. When a bounds-related property changes, it resizes the
 * container to the union of its children's normalized bounds. Flips are kept: a negative width or
 * height on the old bounds is reapplied through RotateFlipRectangle. It reports whether the
 * container's bounds actually changed.
 */
using System.Linq;
using Zaldaren.Drawing.Imaging;

using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.Layout;

internal sealed class GroupLayout : LayoutEngine
{
    public GroupLayout()
    {
    }

    internal override bool LayoutCore(IArrangedElement container, LayoutEngineEventArgs args)
    {
        // Any other property name returns false without touching the container.
        if (args.AffectedProperty is "Parent" or "Bounds" or "Selected" or "Rotation" or "Child.Bounds")
        {
            var children = container.Children;
            if (children is null or { Count: 0 })
            {
                // A null or empty child list leaves the container as it is.
                return false;
            }

            var oldBounds = container.Bounds;
            var newBounds = CalculateBoundsFromChildren(children);

            if (!newBounds.IsEmpty)
            {
                // The union is always normalized, so a container stored with negative width gets
                // the FlipX transform applied to its new bounds.
                if (oldBounds.Width < 0)
                {
                    newBounds = newBounds.RotateFlipRectangle(RotateFlipType.RotateNoneFlipX);
                }

                if (oldBounds.Height < 0)
                {
                    newBounds = newBounds.RotateFlipRectangle(RotateFlipType.RotateNoneFlipY);
                }

                container.SetBounds(newBounds, BoundsSpecified.All);
            }

            // True only when new bounds were applied and they differ from the old ones.
            return !newBounds.IsEmpty && oldBounds != newBounds;
        }

        return false;
    }

    internal static RectangleF CalculateBoundsFromChildren(IEnumerable<IShape> children)
    {
        // While the accumulator is empty (width or height of 0 or less), the next child replaces
        // it rather than being unioned, so the origin is not pulled to (0, 0). For example,
        // children (10,10,20,20) and (40,5,10,10) give (10,5,40,25).
        return children.Aggregate(
            RectangleF.Empty,
            (current, element) => current.IsEmpty
                ? element.Bounds.NormalizeRectangle()
                : RectangleF.Union(current, element.Bounds.NormalizeRectangle())
        );
    }

    internal static readonly GroupLayout Instance = new GroupLayout();
}
