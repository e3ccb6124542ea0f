namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Enumeration of ruler scale mode values
    /// </summary>
    public enum RulerScaleMode
    {
        /// <summary>Units are defined in the parent control.</summary>
        Default,

        /// <summary>One unit equals one millimeters.</summary>
        Millimeter,

        /// <summary>One unit equals one inch.</summary>
        Inch,

        /// <summary>One unit equals one pixel</summary>
        Pixel,

        /// <summary>One unit equals one point.</summary>
        Point
    }
}
