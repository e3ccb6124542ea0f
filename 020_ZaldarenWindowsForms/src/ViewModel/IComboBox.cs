/*
 * Disposable view-model combo box with enabled state, IMetroComboBoxItem items, a settable
 * selection and text, and events for enabled, item and text changes.
 */
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public interface IComboBox :IDisposable
    {
        event EventHandler EnabledChanged;
        event EventHandler ItemsUpdated;
        event EventHandler TextChanged;
        bool Enabled { get; }
        IEnumerable<IMetroComboBoxItem> Items { get; }
        IMetroComboBoxItem SelectedItem { get; set; }
        string Text { get; set; }
    }
    
    /// <summary>
    /// Internal item shape exposing only Text; IComboBox items use IMetroComboBoxItem, not this
    /// interface.
    /// </summary>
    internal interface IComboBoxItem
    {
        string Text { get; }
    }

}
