/*
 * View-model check box whose enabled, visible and checked flags are settable, each with a change
 * event; the text is read-only.
 */
using System;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public interface ICheckBox
    {
        event EventHandler EnabledChanged;
        event EventHandler CheckedChanged;
        event EventHandler VisibleChanged;
        bool Enabled { get; set; }
        bool Visible { get; set; }
        bool Checked { get; set; }
        string Text { get; }
    }
}
