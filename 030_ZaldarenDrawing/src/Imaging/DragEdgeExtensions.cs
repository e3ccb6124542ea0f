using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Zaldaren.Drawing.Imaging;

[SuppressMessage("Usage", "CA2208:Instantiate argument exceptions correctly", Justification = "WinForms code.")]
public static class DragEdgeExtensions {
    /// <summary>
    /// ASSUMPTION: DragEdge values are in increasing order, going 'clockwise' around the square. See <see cref="OrdinalDragEdges"/>.
    /// </summary>
    private static readonly DragEdge[] OrdinalDragEdges = [
        DragEdge.SizeT,
        DragEdge.SizeTR,
        DragEdge.SizeR,
        DragEdge.SizeBR,
        DragEdge.SizeB,
        DragEdge.SizeBL,
        DragEdge.SizeL,
        DragEdge.SizeTL,
    ];

    /// <summary>
    /// Does this represent a sizing operation from a side or a corner?
    /// </summary>
    public static bool IsSizing(this DragEdge dragEdge) => IsSizingHorizontally(dragEdge) || IsSizingVertically(dragEdge);

    /// <summary>
    /// Does this represent a sizing operation from a corner?
    /// </summary>
    public static bool IsSizingCorner(this DragEdge dragEdge) => dragEdge switch {
        DragEdge.SizeTL or DragEdge.SizeBL or DragEdge.SizeTR or DragEdge.SizeBR => true,
        _ => false,
    };

    /// <summary>
    /// Does this represent a sizing operation from a corner or the left or right side?
    /// </summary>
    public static bool IsSizingHorizontally(this DragEdge dragEdge) => IsSizingCorner(dragEdge) || dragEdge == DragEdge.SizeL || dragEdge == DragEdge.SizeR;

    /// <summary>
    /// Does this represent a sizing operation from a corner or the top or bottom side?
    /// </summary>
    public static bool IsSizingVertically(this DragEdge dragEdge) => IsSizingCorner(dragEdge) || dragEdge == DragEdge.SizeT || dragEdge == DragEdge.SizeB;

    /// <summary>
    /// Does this represent a sizing operation from the top side or a corner on the top?
    /// </summary>
    public static bool IsSizingTop(this DragEdge dragEdge) => dragEdge is DragEdge.SizeTL or DragEdge.SizeT or DragEdge.SizeTR;

    /// <summary>
    /// Does this represent a sizing operation from the bottom side or a corner on the bottom?
    /// </summary>
    public static bool IsSizingBottom(this DragEdge dragEdge) => dragEdge is DragEdge.SizeBL or DragEdge.SizeB or DragEdge.SizeBR;

    /// <summary>
    /// Does this represent a sizing operation from the left side or a corner on the left?
    /// </summary>
    public static bool IsSizingLeft(this DragEdge dragEdge) => dragEdge is DragEdge.SizeTL or DragEdge.SizeL or DragEdge.SizeBL;

    /// <summary>
    /// Does this represent a sizing operation from the right side or a corner on the right?
    /// </summary>
    public static bool IsSizingRight(this DragEdge dragEdge) => dragEdge is DragEdge.SizeTR or DragEdge.SizeR or DragEdge.SizeBR;

    /// <summary>
    /// A corner includes its two sides (SizeTL includes SizeT and SizeL), but a side includes only
    /// itself.
    /// </summary>
    public static bool Includes(this DragEdge dragEdge, DragEdge comparison) {
        if (dragEdge == comparison)
            return true;

        return dragEdge switch {
            DragEdge.SizeTL => comparison == DragEdge.SizeT || comparison == DragEdge.SizeL,
            DragEdge.SizeTR => comparison == DragEdge.SizeT || comparison == DragEdge.SizeR,
            DragEdge.SizeBR => comparison == DragEdge.SizeB || comparison == DragEdge.SizeR,
            DragEdge.SizeBL => comparison == DragEdge.SizeB || comparison == DragEdge.SizeL,
            _ => false,
        };
    }

    /// <summary>
    /// Attempt to flip either horizontally, vertically, or both.
    /// </summary>
    public static DragEdge Flip(this DragEdge dragEdge, bool flipHorizontally, bool flipVertically) {
        if (!flipHorizontally && !flipVertically)
            return dragEdge;

        // Both flips are done as two single-axis flips, e.g. SizeTL goes to SizeTR and then to
        // SizeBR.
        if (flipHorizontally & flipVertically)
            return dragEdge.Flip(true, false).Flip(false, true);

        // For a single axis, a corner only checks flipHorizontally: if it is false the flip must
        // be vertical, so the corner swaps top and bottom instead.
        return dragEdge switch {
            DragEdge.SizeL => flipHorizontally ? DragEdge.SizeR : DragEdge.SizeL,
            DragEdge.SizeTL => flipHorizontally ? DragEdge.SizeTR : DragEdge.SizeBL,
            DragEdge.SizeT => flipVertically ? DragEdge.SizeB : DragEdge.SizeT,
            DragEdge.SizeTR => flipHorizontally ? DragEdge.SizeTL : DragEdge.SizeBR,
            DragEdge.SizeR => flipHorizontally ? DragEdge.SizeL : DragEdge.SizeR,
            DragEdge.SizeBR => flipHorizontally ? DragEdge.SizeBL : DragEdge.SizeTR,
            DragEdge.SizeB => flipVertically ? DragEdge.SizeT : DragEdge.SizeB,
            DragEdge.SizeBL => flipHorizontally ? DragEdge.SizeBR : DragEdge.SizeTL,
            _ => dragEdge,
        };
    }

    /// <summary>
    /// Inversion of the edge. This is a 180-degree rotation.
    /// </summary>
    public static DragEdge Invert(this DragEdge dragEdge) => dragEdge.Flip(true, true);

    /// <summary>
    /// Assuming  that the current image is facing forward, does this represent that an
    /// image flipped around its x-axis has the other drag edge?
    /// </summary>
    public static bool IsVerticalTo(this DragEdge dragEdge, DragEdge other) => dragEdge switch {
        DragEdge.SizeL => other == DragEdge.SizeTL || other == DragEdge.SizeBL,
        DragEdge.SizeR => other == DragEdge.SizeTR || other == DragEdge.SizeBR,
        DragEdge.SizeTL => other == DragEdge.SizeBL || other == DragEdge.SizeL,
        DragEdge.SizeT => other == DragEdge.SizeB,
        DragEdge.SizeTR => other == DragEdge.SizeBR || other == DragEdge.SizeR,
        DragEdge.SizeBL => other == DragEdge.SizeTL || other == DragEdge.SizeL,
        DragEdge.SizeB => other == DragEdge.SizeT,
        DragEdge.SizeBR => other == DragEdge.SizeTR || other == DragEdge.SizeR,
        _ => false,
    };

    /// <summary>
    /// Attempts to rotate the <paramref name="dragEdge"/> by the <paramref name="angle"/> provided. If the
    /// <paramref name="dragEdge"/> cannot be rotated, then the method returns the same value.
    /// </summary>
    /// <returns>A <see cref="DragEdge"/> rotated (in degrees).</returns>
    public static DragEdge Rotate(this DragEdge dragEdge, float angle) {
        // Values not in the ordinal ring, and angles of about zero, come back unchanged.
        if (!OrdinalDragEdges.Contains(dragEdge) || Math.Abs(angle) < float.Epsilon)
            return dragEdge;

        // Adding 22.5 rounds to the nearest 45-degree step. For example, 30 becomes 52.5, which is
        // one step, so SizeT turns into SizeTR. This assumes NormalizeAngle returns a non-negative
        // angle.
        var arcFactor = ImagingHelper.NormalizeAngle(angle) + 22.5;
        int rotations = (int)arcFactor / 45;

        var startIndex = Array.IndexOf(OrdinalDragEdges, dragEdge);
        var endIndex = (startIndex + rotations) % OrdinalDragEdges.Length;
        return OrdinalDragEdges[endIndex];
    }

    public static DragEdge Increment(this DragEdge dragEdge, int steps) {
        if (!OrdinalDragEdges.Contains(dragEdge) || steps == 0)
            return dragEdge;

        // In C#, % can return a negative value when steps is negative, so the correction below
        // wraps it back into 0..7. For example, from SizeT with -1 the result is SizeTL.
        var index = (Array.IndexOf(OrdinalDragEdges, dragEdge) + steps) % OrdinalDragEdges.Length;
        if (index < 0)
            index += OrdinalDragEdges.Length;

        return OrdinalDragEdges[index];
    }

    /// <summary>
    /// True when both edges touch at least one common side; a corner and either of its sides count
    /// as the same side.
    /// </summary>
    public static bool IsSameSide(this DragEdge dragEdge, DragEdge other) => (dragEdge.IsSizingLeft() && other.IsSizingLeft()) ||
                                                                                 (dragEdge.IsSizingTop() && other.IsSizingTop()) ||
                                                                                 (dragEdge.IsSizingRight() && other.IsSizingRight()) ||
                                                                                 (dragEdge.IsSizingBottom() && other.IsSizingBottom());

    /// <summary>
    /// Assumes that the shape is rotated to <paramref name="rotation"/> and asks what grip would be applicable
    /// visually.
    /// </summary>
    public static DragEdge ApparentSide(this DragEdge dragEdge, float rotation) =>
        dragEdge.Rotate((float)Math.Floor(rotation / 90.0f) * 90.0f + 45.0f);

    /// <summary>
    /// If this drag edge is a side drag edge, enumerate the adjacent corners.
    /// </summary>
    public static IEnumerable<DragEdge> AdjacentCorners(this DragEdge dragEdge) => dragEdge switch {
        DragEdge.SizeL => [DragEdge.SizeTL, DragEdge.SizeBL],
        DragEdge.SizeT => [DragEdge.SizeTL, DragEdge.SizeTR],
        DragEdge.SizeR => [DragEdge.SizeTR, DragEdge.SizeBR],
        DragEdge.SizeB => [DragEdge.SizeBL, DragEdge.SizeBR],
        _ => Enumerable.Empty<DragEdge>()
    };
}
