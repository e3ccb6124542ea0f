/*
 * Shows a modal paste-special dialog whose view model is seeded from the caller's options. Only
 * when the user confirms are the four keep flags copied back into that same options object.
 */
using Zaldaren.Wpf.View;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PasteSpecial;

/// <summary>
/// Interaction logic for PasteSpecialDialog.xaml
/// </summary>
internal partial class PasteSpecialDialog : DialogWindow
{
    public PasteSpecialDialog() => this.InitializeComponent();

    public static bool ShowPasteSpecialDialog(IWin32Window parentWindow, ShapePasteSpecialOptions options, bool hasStartTimes, bool hasAnimations, bool hasTriggers)
    {
        var viewModel = new PasteSpecialViewModel(options, hasStartTimes, hasAnimations, hasTriggers);

        var dialog = new PasteSpecialDialog { DataContext = viewModel };
        // A null result, such as closing the window without choosing, counts as a cancel.
        var dialogResult = dialog.ShowCenteredDialog(parentWindow.Handle) ?? false;

        // On cancel, options is left exactly as the caller passed it.
        if (!dialogResult)
        {
            return false;
        }

        options.KeepSourceDuration = viewModel.KeepDuration;
        options.KeepSourceStartTime = viewModel.KeepStartTime;
        options.KeepSourceAnimations = viewModel.KeepAnimations;
        options.KeepSourceTriggers = viewModel.KeepTriggers;

        return true;
    }
}
