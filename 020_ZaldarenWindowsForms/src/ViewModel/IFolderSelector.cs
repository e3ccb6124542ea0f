/*
 * View-model folder selector; visibility and text are settable, enabled is read-only, and each has
 * an event.
 */
using System;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public interface IFolderSelector
    {
        event EventHandler VisibleChanged;
        event EventHandler EnabledChanged;
        event EventHandler TextChanged;
        bool Visible { get; set; }
        bool Enabled { get; }
        string Text { get; set; }
    }
}
