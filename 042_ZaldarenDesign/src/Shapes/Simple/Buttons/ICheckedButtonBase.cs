using System.Windows.Forms;

namespace Zaldaren.Design.Shapes.Simple.Buttons
{
    /// <summary>
    /// Base checked button shape
    /// </summary>
    /// <seealso cref="Zaldaren.IDrawingShape" />
    public interface ICheckedButtonBase : IDrawingShape
    {
        /// <summary>
        /// Gets or sets a value indicating whether the button is ticked.
        /// </summary>
        /// <value><c>true</c> if ticked; otherwise, <c>false</c>.</value>
        bool Checked { get; set; }

        // Old indent 2 state means the shape has been loaded with indent switched and we need to invert the indent state
        // in the adorners see issue 104246
        bool OldIndent { get; }
        /// <summary>
        /// Maps the incoming draw state to the one the button paints with, taking the checked state
        /// into account.
        /// </summary>
        DrawItemState GetDrawItemState(DrawItemState drawState);
        DrawItemState GetDrawItemStateFromAdornment(ShapeStateAdornment adornment);
    }



    /// <summary>
    /// Receives a notice when a checked button changes its ticked state.
    /// </summary>
    public interface INotifyCheckedChanged
    {
        void CheckedChanged(ICheckedButton button);
    }
}
