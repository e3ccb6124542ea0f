/*
 * Orders TimeLayer objects by StartTime: ascending when the direction is Bottom and descending for
 * every other direction.
 */
using System.Collections;
using static Zaldaren.Windows.Forms.LayeredImage;

namespace Zaldaren.Timeline.View;

/// <summary>
/// Sorting helper.
/// </summary>
public sealed class TimeLayerComparer : IComparer {

    private readonly MoveDirection move;

    /// <summary>
    /// Ctor.
    /// </summary>
    public TimeLayerComparer(MoveDirection move) {
        this.move = move;
    }

    /// <summary>
    /// Compare.
    /// </summary>
    public int Compare(object? x, object? y) {
        // Any argument that is not a TimeLayer, including null, compares as equal.
        if (x is not Layers.TimeLayer layerX || y is not Layers.TimeLayer layerY) {
            return 0;
        }

        if (layerX.StartTime > layerY.StartTime) {
            // For example, start times of 5 and 3 return 1 for Bottom, which places x after y, and
            // -1 for other directions.
            return move == MoveDirection.Bottom ? 1 : -1;
        }

        if (layerX.StartTime < layerY.StartTime) {
            return move == MoveDirection.Bottom ? -1 : 1;
        }

        return 0;
    }
}
