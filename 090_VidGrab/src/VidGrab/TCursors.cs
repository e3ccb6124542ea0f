namespace VidGrab
{
    /// <summary>
    /// Specifies the type of cursor you want to use.
    /// </summary>
    public enum TCursors
    {
        /// <summary>
        /// to specify default cursor for the application
        /// </summary>
        cr_Default, 
        /// <summary>
        /// Values follow declaration order, so inserting a cursor renumbers every entry after it.
        /// </summary>
        cr_None,
        cr_Arrow,
        cr_cross,
        cr_IBeam,
        cr_Size,
        cr_SizeNESW,
        cr_SizeNS,
        cr_SizeNWSE,
        cr_SizeWE,
        cr_UpArrow,
        cr_HourGlass,
        cr_Drag,
        cr_NoDrop,
        cr_HSplit,
        cr_VSplit,
        cr_MultiDrag,

        cr_SQLWait,
        cr_No,
        cr_AppStart,
        cr_Help,
        cr_HandPoint,
        cr_SizeAll
    };
}
