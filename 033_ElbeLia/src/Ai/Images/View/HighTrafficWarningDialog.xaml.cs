/*
 * Creates the warning dialog from its XAML and shows it centered on the window that parentWindow
 * identifies.
 */
using System.Windows;

namespace ElbeLia.Ai.Images.View;

/// <summary>
/// Interaction logic for HighTrafficWarningDialog.xaml
/// </summary>
internal partial class HighTrafficWarningDialog : Zaldaren.Wpf.View.DialogWindow
{
    public HighTrafficWarningDialog()
    {
        // Loads the XAML-defined content, so it must run before showing.
        InitializeComponent();
    }

    public static void ShowHighTrafficWarningDialog(nint parentWindow)
    {
        HighTrafficWarningDialog dialog = new();
        dialog.ShowCenteredDialog(parentWindow);
    }
}
