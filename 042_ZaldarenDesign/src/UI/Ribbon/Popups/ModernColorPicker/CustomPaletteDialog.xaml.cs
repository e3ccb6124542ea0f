/*
 * Asks for a custom palette's name and can delete the palette being edited.
 * ShowCustomPaletteDialog seeds the view model with the current name, shows the window modally,
 * and writes the edited name back only when the dialog returns true. Validation messages are also
 * announced to assistive technology as they appear.
 */
using System.Windows;
using Zaldaren.Design.ColorPalettes;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker
{
    internal partial class CustomPaletteDialog : DialogWindow
    {
        private CustomPaletteDialog(CustomPaletteDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // Focusing and selecting on Loaded lets the user type over the suggested name at once.
            Loaded += (_, _) =>
            {
                PaletteNameTextBox.Focus();
                PaletteNameTextBox.SelectAll();
            };
        }

        internal static bool ShowCustomPaletteDialog(System.Windows.Forms.IWin32Window parentWindow,
            string title, ModernColorPickerControlViewModel colorPickerViewModel,
            ColorPalette colorPalette, ref string paletteName)
        {
            CustomPaletteDialogViewModel viewModel = new CustomPaletteDialogViewModel(colorPalette, colorPickerViewModel)
            {
                PaletteName = paletteName
            };
            var dlg = new CustomPaletteDialog(viewModel)
            {
                Topmost = true,
                Title = title
            };
            // Any result other than true, including closing through Delete, leaves paletteName
            // unchanged.
            if (dlg.ShowCenteredDialog(parentWindow.Handle) != true) return false;
            paletteName = viewModel.PaletteName;
            return true;
        }

        /// <summary>
        /// Raises a live region event on the error label so screen readers read out new validation
        /// text; nothing is raised before the window loads or while the message is empty.
        /// </summary>
        private void NameError_OnTargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            if (!IsLoaded) return;
            if (string.IsNullOrEmpty(PaletteNameError.Content as string)) return;
            var peer = System.Windows.Automation.Peers.UIElementAutomationPeer.FromElement(PaletteNameError)
                       ?? System.Windows.Automation.Peers.UIElementAutomationPeer.CreatePeerForElement(PaletteNameError);
            peer?.RaiseAutomationEvent(System.Windows.Automation.Peers.AutomationEvents.LiveRegionChanged);
        }

        private void DeletePalette_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = (CustomPaletteDialogViewModel)DataContext;
            viewModel.Delete();
            // Returning false makes the caller treat a deletion like a cancel, so no name is
            // written back.
            DialogResult = false;
            Close();
        }
    }
}
