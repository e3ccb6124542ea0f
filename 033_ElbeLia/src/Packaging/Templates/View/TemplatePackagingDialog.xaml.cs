/*
 * A WPF dialog window that gets its view model and message box service from its constructor. It
 * turns the view model's Error and Information messages into error and information boxes owned by
 * this window.
 */
using System.Windows;
using ElbeLia.Packaging.Templates.ViewModel;
using Zaldaren.Wpf.View;

namespace ElbeLia.Packaging.Templates.View
{
    /// <summary>
    /// Interaction logic for TemplatePackagingDialog.xaml
    /// </summary>
    public partial class TemplatePackagingDialog : DialogWindow, ITemplatePackagingDialog
    {
        public ITemplatePackagingDialogViewModel ViewModel { get; }

        public TemplatePackagingDialog(ITemplatePackagingDialogViewModel templatePackagingDialogViewModel, IDispatchedDialog dispatchedDialog)
        {
            ViewModel = templatePackagingDialogViewModel;

            // The handler captures this window as the owner, so each message box opens modally
            // over the packaging dialog.
            ViewModel.Error += (_, message) =>
            {
                dispatchedDialog.ShowError(message, this);
            };

            ViewModel.Information += (_, message) =>
            {
                dispatchedDialog.ShowInformation(message, this);
            };
            InitializeComponent();
        }

        /// <summary>
        /// The explicit interface member lets callers holding only ITemplatePackagingDialog open
        /// the window modally. It returns the window's nullable dialog result.
        /// </summary>
        bool? ITemplatePackagingDialog.ShowDialog()
        {
            return base.ShowDialog();
        }
    }
}
