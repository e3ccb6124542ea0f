/*
 * Modal dialog that edits a hyperlink style's four states, shown as the tabs NormalTab, HoverTab,
 * ActiveTab and VisitedTab. Ctrl+PageDown and Ctrl+PageUp move focus and selection through the
 * tabs in that order and wrap at both ends. ShowTextStyleHyperlinkDialog binds a
 * TextStyleHyperlinkViewModel whose OK callback sets DialogResult and closes the dialog. It also
 * makes the WinForms parent the owner and returns the result.
 */
#nullable disable
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Collections.Generic;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.TextStyles.UI;

internal sealed partial class TextStyleHyperlinkDialog : DialogWindow
{
    public TextStyleHyperlinkDialog()
    {
        InitializeComponent();
    }
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        // Tab paging needs either Ctrl key to be held; without it the key gets only the base
        // handling above.
        if (e.KeyboardDevice.IsKeyUp(Key.LeftCtrl) && e.KeyboardDevice.IsKeyUp(Key.RightCtrl))
        {
            return;
        }
        if (e.Key == Key.PageDown)
        {
            ChangeTabs(forward: true);
            return;
        }
        if (e.Key == Key.PageUp)
        {
            ChangeTabs(forward: false);
        }
    }
    private void ChangeTabs(bool forward)
    {
        // Paging only acts while keyboard focus is on one of the tab buttons; anywhere else
        // nothing happens.
        if (FocusManager.GetFocusedElement(this) is not HyperlinkTabItem currentTab)
        {
            return;
        }
        HyperlinkTabItem[] tabs = [NormalTab, HoverTab, ActiveTab, VisitedTab];
        HyperlinkTabItem tab;
        if (forward == false)
        {
            // When no neighbour is found, the search wraps: moving back from the first tab lands
            // on VisitedTab, and moving forward from the last lands on NormalTab.
            tab = tabs.PreviousOrDefault(currentTab) ?? tabs.Last();
        }
        else
        {
            tab = tabs.NextOrDefault(currentTab) ?? tabs.First();
        }
        FocusManager.SetFocusedElement(this, tab);
        // Focusing a radio button does not check it, so the tab is checked explicitly to switch
        // the selected state.
        tab.IsChecked = true;
    }
    public static bool ShowTextStyleHyperlinkDialog(ITextStyle hyperlinkStyle, System.Windows.Forms.IWin32Window parentWindow)
    {
        TextStyleHyperlinkDialog dialog = new TextStyleHyperlinkDialog();
        dialog.DataContext = new TextStyleHyperlinkViewModel(hyperlinkStyle, () =>
        {
            dialog.DialogResult = true;
            dialog.Close();
        });
        new System.Windows.Interop.WindowInteropHelper(dialog).Owner = parentWindow.Handle;
        return dialog.ShowDialog().GetValueOrDefault();
    }
}
