/*
 * Shows the color picker in a modal floating window that reopens where the user last left it. The
 * first time it opens it is centered on the parent; later it opens at the saved position with the
 * parent set as owner. The position is stored in static fields after the modal call returns, so it
 * is shared by every dialog opened in the process.
 */
using System.Windows;
using System.Windows.Interop;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker
{
    internal partial class FloatingColorPickerDialog : DialogWindow
    {
        /// <summary>
        /// A value of -1 means no window has been shown yet.
        /// </summary>
        private static double savedLeft = -1;
        private static double savedTop = -1;
        private const int VerticalMargins = 70;

        private FloatingColorPickerDialog(ModernColorPickerControlViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
            // The control's height depends on opacity support, so it is set before the window
            // height is derived from it.
            ColorPickerControl.UpdateHeight(viewModel.SupportOpacity);
            // Adds fixed room for the window's chrome and buttons: a control of 400 gives a window
            // of 470.
            Height = ColorPickerControl.Height + VerticalMargins;
            ColorPickerControl.DataContext = viewModel;
            ColorPickerControl.NotifyViewModelSubscribers = true;
        }

        /// <summary>
        /// A double-click in the picker closes the window.
        /// </summary>
        private void ColorPickerControl_OnDoubleClick(object sender, System.EventArgs e) => Close();

        internal static void ShowFloatingColorPickerDialog(System.Windows.Forms.IWin32Window parentWindow, string title, ModernColorPickerControlViewModel colorPickerViewModel)
        {
            var dlg = new FloatingColorPickerDialog(colorPickerViewModel)
            {
                Title = title
            };
            if (savedLeft < 0)
            {
                dlg.ShowCenteredDialog(parentWindow.Handle);
            }
            else
            {
                dlg.WindowStartupLocation = WindowStartupLocation.Manual;
                dlg.Left = savedLeft;
                dlg.Top = savedTop;
                new WindowInteropHelper(dlg).Owner = parentWindow.Handle;
                dlg.ShowDialog();
            }
            savedLeft = dlg.Left;
            savedTop = dlg.Top;
        }
    }
}
