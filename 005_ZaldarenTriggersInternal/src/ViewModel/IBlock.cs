using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Wpf;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Represents either a value or an action that can be assigned to a <see cref="ITriggerUnit{TTriggerUnitType}"/>.
    /// </summary>
    public interface IBlock
    {
        /// <summary>
        /// Gets the text to display in the block. 
        /// </summary>
        string DisplayText { get; }

        /// <summary>
        /// These colour pairs are the normal and selected looks, used when the line is not selected
        /// and when it is.
        /// </summary>
        Cursor Cursor { get; }
        Color Color { get; }
        Color SelectedColor { get; }
        Color BackColor { get; }
        Color SelectedBackColor { get; }
        Color BorderColor { get; }
        Color SelectedBorderColor { get; }
        Image Image { get; }
        string Tooltip { get; }
    }
}
