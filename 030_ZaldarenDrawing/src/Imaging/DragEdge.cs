namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Not a Flags enum. Values run from 0 (None) to 28 (Zoom) and don't combine. Reordering
    /// renumbers every later member.
    /// </summary>
    public enum DragEdge
    {
        None,
        Move,
        SizeL,
        SizeT,
        SizeR,
        SizeB,
        SizeTL,
        SizeTR,
        SizeBL,
        SizeBR,
        Rotate,
        Content,
        Select,
        Custom,
        Vertex,
        Button,
        DialRotationPoint,
        DialInitialValue,
        DialStartPosition,
        DialEndPosition,
        TableRow,
        TableColumn,
        TableCellSelect,
        TableColumnSelect,
        TableRowSelect,
        TableSelectAll,
        RoundedCorners,
        Pan,
        Zoom
    }
}
