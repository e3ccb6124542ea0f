/*
 * View-model radio button with settable enabled, visible and checked flags, each with a change
 * event, and read-only text.
 */
using System;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public interface IRadioButton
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
