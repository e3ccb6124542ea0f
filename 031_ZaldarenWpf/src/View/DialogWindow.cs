using System;
using System.Windows;
using System.Windows.Interop;

namespace Zaldaren.Wpf.View
{
    /// <summary>
    /// A window shown modally, centred over its parent: a WPF window or a native (Windows Forms)
    /// window handle.
    /// </summary>
    public class DialogWindow : System.Windows.Window
    {
        public static readonly DependencyProperty FooterProperty =
            DependencyProperty.Register(nameof(Footer), typeof(object), typeof(DialogWindow), new PropertyMetadata(null));

        /// <summary>The content of the dialog's footer (its buttons), which its template shows.</summary>
        public object Footer
        {
            get => GetValue(FooterProperty);
            set => SetValue(FooterProperty, value);
        }

        public bool? ShowCenteredDialog(IntPtr parentWindow)
        {
            new WindowInteropHelper(this).Owner = parentWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return ShowDialog();
        }

        /// <summary>Shows the window modelessly, centred over a native (Windows Forms) window.</summary>
        public void ShowCentered(IntPtr parentWindow)
        {
            new WindowInteropHelper(this).Owner = parentWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Show();
        }

        public bool? ShowCenteredDialog(System.Windows.Window parentWindow)
        {
            Owner = parentWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return ShowDialog();
        }

        /// <summary>
        /// Closes the dialog with the given result: a modal dialog returns it from ShowDialog; one
        /// shown modelessly just closes.
        /// </summary>
        protected internal void RequestClose(bool? dialogResult = null)
        {
            try
            {
                DialogResult = dialogResult;
            }
            catch (InvalidOperationException)
            {
                Close();
            }
        }
    }
}
