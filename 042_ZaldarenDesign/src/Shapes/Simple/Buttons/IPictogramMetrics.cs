using System.Windows.Forms;

namespace Zaldaren.Design.Shapes.Simple.Buttons
{
    /// <summary>
    /// Size, colour and alignment used to lay out a button's pictogram.
    /// </summary>
    public interface IPictogramMetrics
    {
        /// <summary>
        /// Gets the size of the pictogram.
        /// </summary>
        int PictogramSize { get; }
        /// <summary>
        /// Gets the color of the pictogram.
        /// </summary>
        ThemeColor PictogramColor { get; }

        /// <summary>
        /// Horizontal placement of the pictogram within the button's content area.
        /// </summary>
        HorizontalAlignment ContentAlignment { get; }
    }
}
