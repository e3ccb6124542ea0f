namespace Zaldaren.Text
{
    /// <summary>
    /// Lists allowable superscript/subscript settings.
    /// </summary>
    public enum Elevation
    {
        /// <summary>
        /// Neither superscript nor subscript specified.
        /// </summary>
        Normal,

        /// <summary>
        /// Specifies superscript;
        /// </summary>
        Superscript,

        /// <summary>
        /// Specifies subscript.
        /// </summary>
        Subscript,
    }
}
