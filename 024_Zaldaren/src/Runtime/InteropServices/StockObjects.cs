namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// The indexes of the GDI stock objects (GetStockObject); a metafile's select-object record
    /// names one with its high bit set.
    /// </summary>
    public static class StockObjects
    {
        public const uint WHITE_BRUSH = 0;
        public const uint LTGRAY_BRUSH = 1;
        public const uint GRAY_BRUSH = 2;
        public const uint DKGRAY_BRUSH = 3;
        public const uint BLACK_BRUSH = 4;
        public const uint NULL_BRUSH = 5;
        public const uint WHITE_PEN = 6;
        public const uint BLACK_PEN = 7;
        public const uint NULL_PEN = 8;
        public const uint OEM_FIXED_FONT = 10;
        public const uint ANSI_FIXED_FONT = 11;
        public const uint ANSI_VAR_FONT = 12;
        public const uint SYSTEM_FONT = 13;
        public const uint DEVICE_DEFAULT_FONT = 14;
        public const uint DEFAULT_PALETTE = 15;
        public const uint SYSTEM_FIXED_FONT = 16;
        public const uint DEFAULT_GUI_FONT = 17;
        public const uint DC_BRUSH = 18;
        public const uint DC_PEN = 19;
    }
}
