using System.Collections.Immutable;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design.Properties;
using Zaldaren.Model;
namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// A list control of trigger items with shape and group headers.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
public interface ITriggerControl
{
    void Clear();
    void Add(TriggerComboItem item);
    void Add(string headerDisplayName, TriggerComboItem item);
    void Add(TriggerComboNewItem item);
    bool Visible { get; set; }
    /// <summary>
    /// Change reports whether the selection has changed.
    /// </summary>
    bool Change { get; }
    int IndexOf(object value);
    void Invalidate();
    void Show(TriggerHyperlink link);
    TriggerComboItem SelectedItem { get; }
    void SetSimpleStyle(bool value);
    Control Parent { get; }

    /// <summary>
    /// Sets the Text of the control
    /// - Setting the Text will select the appropriate item in the list
    /// - Setting the text will cause the HyperLink to popout if set.
    /// - The TriggerComboItem.Text property is only used when rendering.
    /// </summary>
    string Text { set; get; }

    /// <summary>
    /// The Minimum Value of the shape percentage.
    /// If shape is not a VP, it should return 0
    /// </summary>
    double MinValue { set; get; }

    /// <summary>
    /// The Maximum Value of the shape percentage.
    /// If shape is not a VP, it should return 0
    /// </summary>
    double MaxValue { set; get; }

    /// <summary>
    /// Returns the index of the item whose display name matches text.
    /// </summary>
    int FindIndexOfDisplayName(string text);
}
