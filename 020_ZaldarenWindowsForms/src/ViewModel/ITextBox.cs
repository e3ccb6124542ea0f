/*
 * View-model text box whose visibility, enabled state and text are settable, each with a change
 * event.
 */
using System;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public interface ITextBox
    {
        event EventHandler VisibleChanged;
        event EventHandler EnabledChanged;
        event EventHandler TextChanged;
        bool Visible { get; set; }
        bool Enabled { get; set; }
        string Text { get; set; }
    }
}
