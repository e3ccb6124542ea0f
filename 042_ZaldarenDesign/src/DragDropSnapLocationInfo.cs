/*
 * Maps each snap location to its localized description text from the resources, as an extension
 * method.
 */
namespace Zaldaren.Design;

using Zaldaren.Enums;
using System;

internal static class DragDropSnapLocationInfo
{
    public static string GetDescription(this DragDropSnapLocation dragDropSnapLocation)
    {
        // Any value outside the five listed, such as an undefined integer cast to the enum, throws
        // ArgumentOutOfRangeException.
        return dragDropSnapLocation switch
        {
            DragDropSnapLocation.Tile => Properties.Resources.DragDropSnapLocationTile,
            DragDropSnapLocation.StackRandom => Properties.Resources.DragDropSnapLocationStackRandom,
            DragDropSnapLocation.StackOffset => Properties.Resources.DragDropSnapLocationStackOffset,
            DragDropSnapLocation.SnapToCenter => Properties.Resources.DragDropSnapLocationSnapToCenter,
            DragDropSnapLocation.Free => Properties.Resources.DragDropSnapLocationFree,
            _ => throw new ArgumentOutOfRangeException(nameof(dragDropSnapLocation))
        };
    }
}
