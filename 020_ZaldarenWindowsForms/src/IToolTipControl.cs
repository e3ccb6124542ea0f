using System.Drawing;
namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for a tool tip control.
    /// </summary>

    public interface IToolTipControl
    {
        /// <summary>
        /// Gets the handle of the control.
        /// </summary>
        /// <value>The control handle.</value>
        nint ControlHandle { get; }

        /// <summary>
        /// The message to display in the tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        string ToolTip { get; }

        /// <summary>
        /// Indicates whether the application should be focused, if pressing F1 in the control the tooltip is currently
        /// associated with.
        /// </summary>
        /// <value><c>true</c> if the application needs to show on F1; otherwise, <c>false</c>.</value>
        bool ShowF1 { get; }

        /// <summary>
        /// Gets the screen bounds of the tool tip control.
        /// </summary>
        /// <param name="bounds">The current bounds of the tool tip control.</param>
        /// <returns>The screen boundaries of the tool tip control.</returns>
        /// <remarks>Since Windows allows users to scale controls containing tool tips, we cannot rely on a static set of
        /// coordinates, and instead rely on the control to calculate these bounds based on the Windows DPI setting and Bounds
        /// settings at the time of the call.</remarks>
        Rectangle GetBounds(Rectangle bounds);
    }
}
