using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Windows.Forms.Commands
{
    /// <summary>
    /// Interface for a ribbon popup command.
    /// </summary>
    public interface IRibbonPopupCommand : ICommand
    {
        /// <summary>
        /// The popup associated with this command.
        /// </summary>
        /// <value>The popup.</value>
        IRibbonPopup Popup { get; }
    }
}
