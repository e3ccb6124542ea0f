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

        public static readonly ulong Keyboard = 0x00000020;

        /// <summary>The layer was shown or hidden.</summary>
        public static readonly ulong VisibleChanged = 0x00000040;

        /// <summary>Every layer is taken from the selection.</summary>
        public static readonly ulong ClearAll = 0x00000080;

        public static readonly ulong TableElement = 0x00000100;
    }
}
