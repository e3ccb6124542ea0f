/*
 * Modal dialog for a text style's name. ShowTextStyleDialog binds a TextStyleViewModel given two
 * callbacks: a warning callback that shows the message and refocuses the name box, and a success
 * callback that sets DialogResult and closes.
 */
#nullable disable
using System.Windows;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.TextStyles.UI;

internal sealed partial class TextStyleDialog : DialogWindow
{
    public TextStyleDialog()
    {
        InitializeComponent();
        // Focus and selection wait for Loaded, when the name box can take focus, so typing
        // replaces the whole name.
        Loaded += (_, _) =>
            {
                TextBoxName.Focus();
                TextBoxName.SelectAll();
            };
    }
    public static bool ShowTextStyleDialog(ITextStyle textStyle, ITextStyles currentTextStyles, string title, System.Windows.Forms.IWin32Window parentWindow)
    {
        TextStyleDialog dialog = new TextStyleDialog{ Title = title };
        dialog.DataContext = new TextStyleViewModel(textStyle, currentTextStyles, message =>
        {
            MessageBoxEx.ShowWarning(message);
            dialog.TextBoxName.Focus();
        }, () =>
        {
            dialog.DialogResult = true;
            dialog.Close();
        });
        // The WinForms parent's handle becomes the WPF owner, so the dialog stays modal over that
        // window.
        new System.Windows.Interop.WindowInteropHelper(dialog).Owner = parentWindow.Handle;
        // A null result counts as cancel.
        return dialog.ShowDialog().GetValueOrDefault();
    }
}
