namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Why a layer's selection changes: single bits below 0x1000, which the parts' own reasons
    /// (ShapeSelectionReason ...) continue.
    /// </summary>
    public static class SelectionReason
    {
        public static readonly ulong Unknown = 0x00000001;

        public static readonly ulong MouseDown = 0x00000002;

        public static readonly ulong SelectAll = 0x00000004;

        /// <summary>The layer is added to (or taken from) a selection that others stay in.</summary>
        public static readonly ulong MultiSelect = 0x00000008;
        public static readonly ulong MouseUp = 0x00000010;
    }
}
