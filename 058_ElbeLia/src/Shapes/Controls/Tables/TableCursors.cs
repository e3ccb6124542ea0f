using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElbeLia.Shared;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// The cursors shown over a table's selection edges (a cell, a column, a row, the whole table),
/// made once from the shared table-selection images and kept for the program's lifetime.
/// </summary>
public sealed class TableCursors : IDisposable
{
    private readonly Dictionary<DragEdge, Cursor> cursors = new();

    public Cursor GetDragCursor(DragEdge dragEdge)
    {
        if (!cursors.TryGetValue(dragEdge, out var cursor))
        {
            SharedImages? image = dragEdge switch
            {
                DragEdge.TableCellSelect => SharedImages.TableCellSelect16x6,
                DragEdge.TableColumnSelect => SharedImages.TableColumnSelect16x6,
                DragEdge.TableRowSelect => SharedImages.TableRowSelect16x16,
                DragEdge.TableSelectAll => SharedImages.TableSelectAll16x16,
                _ => null
            };
            if (image is null || SR.GetSharedImage(image.Value) is not Bitmap bitmap)
            {
                return Cursors.Default;
            }
            cursor = new Cursor(bitmap.GetHicon());
            cursors[dragEdge] = cursor;
        }
        return cursor;
    }

    public void Dispose()
    {
        foreach (var cursor in cursors.Values)
        {
            cursor.Dispose();
        }
        cursors.Clear();
    }
}
