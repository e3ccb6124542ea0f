using System.Windows.Forms;
namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for a tool tip provider.
    /// </summary>
    public interface IToolTipProvider
    {
        /// <summary>
        /// Associates a tool tip message with a control, and whether to activate the host application if <em>F1</em> is pressed
        /// while the control has focus.
        /// </summary>
        /// <param name="control">The control to activate the tool tip for.</param>
        /// <param name="toolTip">The tool tip message.</param>
        /// <param name="showF1">
        /// A value indicating whether to focus the application if <em>F1</em> is pressed while the control has focus.
        /// </param>
        /// <remarks>
        /// This method associates a single tool tip message with the specified control. In addition, if <paramref name="showF1"/>
        /// is <c>true</c>, pressing <em>F1</em> while the control has focus will notify the application. If no tool tip message
        /// exits for a specified control, use pressing <em>F1</em>.
        /// <para />
        /// see <see cref="IToolTipProvider.Activate(Control)"/> and <see cref="IToolTipProvider.Hide"/> to display and hide
        /// a tool tip message.
        /// </remarks>
        void SetToolTip(Control control, string toolTip, bool showF1);

        /// <summary>
        /// Displays the specified tool tip of the specified control.
        /// </summary>
        /// <param name="control">The control to display the tool tip of.</param>
        /// <remarks>The tool tip will be displayed at the top-left of the control.</remarks>
        void Activate(Control control);

        /// <summary>
        /// Hides any tool tip control currently active.
        /// </summary>
        void Hide();

        /// <summary>
        /// Sets the maximum width of the tooltip.
        /// </summary>
        /// <param name="width">The width.</param>
        void SetToolTipMaxWidth(int width);
    }
}
