using Zaldaren.Ribbon.Items;

namespace Zaldaren.Windows.Forms.Commands
{
    /// <summary>
    /// Interface for a command that contains a corresponding widget.
    /// </summary>
    public interface IRibbonWidgetCommand : ICommand
    {
        /// <summary>
        /// Gets the wiget.
        /// </summary>
        /// <value>The widget.</value>

        WidgetBase Widget { get; }
    }
}
