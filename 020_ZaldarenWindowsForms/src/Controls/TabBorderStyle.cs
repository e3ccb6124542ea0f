namespace Zaldaren.Windows.Forms.Controls
{
    /// <summary>
    /// Defines what type of border will be drawn around the view control
    /// and its children.
    /// </summary>
    public enum TabBorderStyle
    {
        /// <summary>
        /// No border.
        /// </summary>
        None = 0,

        /// <summary>
        /// A simple flat line border.
        /// </summary>
        Flat,

        /// <summary>
        /// A thick raised border style, similar to the old VC++ style.
        /// </summary>
        RaisedThick,

        /// <summary>
        /// A thin raised border style.
        /// </summary>
        RaisedThin,

        /// <summary>
        /// A thick sunken border style.
        /// </summary>
        SunkenThick,

        /// <summary>
        /// A think sunken border style.
        /// </summary>
        SunkenThin
    }
}
