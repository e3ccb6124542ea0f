/*
 * View-model button with visible and enabled flags, a change event for each, read-only text and an
 * async command.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public interface IButton
    {
        event EventHandler VisibleChanged;
        event EventHandler EnabledChanged;
        bool Visible { get; }
        bool Enabled { get; }
        string Text { get; }
        Task ExecuteAsync();
    }
}
