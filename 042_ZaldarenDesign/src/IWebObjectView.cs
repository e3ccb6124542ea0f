/*
 * Dialog facade for editing a web object. It carries the web object data, a save URL, title text
 * and a dialog result, and it shows itself modally and shows warnings. It also focuses, selects
 * and queries controls named by WebObjectViewControl, and reports user actions through button and
 * change events.
 */
using System.Windows.Forms;
using Zaldaren.Enums;
using System;

namespace Zaldaren.Design;

/// <summary>
/// GUI facade for WebObjectViewBase
/// </summary>
public interface IWebObjectView : IWebObjectData, IDisposable
{
    string SaveUrl { get; set; }
    string Text { get; set; }
    DialogResult DialogResult { get; set; }

    DialogResult ShowDialog(IWin32Window owner);
    void ShowWarning(string message);
    void SelectAll(WebObjectViewControl control);
    void Focus(WebObjectViewControl control);
    void UpdateControls();
    bool IsControlVisible(WebObjectViewControl control);
    bool IsControlEnabled(WebObjectViewControl control);

    event EventHandler BrowseForAddressClicked;
    event EventHandler TestLinkClicked;
    event EventHandler VideoDisplayModeChanged;
    event EventHandler WindowSizeChanged;
    event EventHandler OKClicked;
    event EventHandler CancelClicked;
    
}

/// <summary>
/// Names the controls that SelectAll, Focus, IsControlVisible and IsControlEnabled address: the
/// width, height, browser controls and window size labels and inputs.
/// </summary>
public enum WebObjectViewControl
{
    LabelWidth,
    LabelHeight,
    TextBoxWidth,
    TextBoxHeight,
    LabelBrowserControls,
    ComboBoxBrowserControls,
    LabelWindowSize,
    ComboBoxWindowSize
}
