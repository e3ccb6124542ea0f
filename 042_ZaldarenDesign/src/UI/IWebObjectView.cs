/*
 * Describes a web object dialog as events the view raises and methods called back on it. Code can
 * drive the form through IWebObjectData and IWin32Window without depending on a concrete Form.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.UI;
/// <summary>
/// Names the individual controls that SelectAll, Focus, IsControlVisible and IsControlEnabled act
/// on.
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


/// <summary>
/// A Form interface that has all the capabilities that our dialog view needs
/// </summary>
public interface IWebObjectView : IWebObjectData, IWin32Window, IDisposable
{
    // Events triggered by GUI activities
    event EventHandler BrowseForAddressClicked;
    event EventHandler TestLinkClicked;
    event EventHandler VideoDisplayModeChanged;
    event EventHandler WindowSizeChanged;
    event EventHandler OKClicked;
    event EventHandler CancelClicked;

    /// <summary>
    /// new hides inherited members of the same names, so calls through this interface bind to these
    /// declarations.
    /// </summary>
    new string SaveUrl { get; set; }
    new string Text { get; set; }
    new DialogResult DialogResult { get; set; }
    new DialogResult ShowDialog(IWin32Window owner);
    void ShowWarning(string message);
    void SelectAll(WebObjectViewControl control);
    void Focus(WebObjectViewControl control);
    void UpdateControls();
    bool IsControlVisible(WebObjectViewControl control);
    bool IsControlEnabled(WebObjectViewControl control);
    void BeginWait();
    void EndWait();
}
