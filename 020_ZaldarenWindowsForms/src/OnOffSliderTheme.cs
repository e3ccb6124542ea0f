using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Enumeration of themes for the OnOffSlider
    /// </summary>
    public enum OnOffSliderTheme
    {
        /// <summary>
        /// Light theme.
        /// </summary>
        Light,

        /// <summary>
        /// Dark theme.
        /// </summary>
        Dark
    }
}
