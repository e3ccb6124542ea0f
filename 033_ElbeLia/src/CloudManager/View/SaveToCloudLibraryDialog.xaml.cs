/*
 * Dialog bound to its view model; once loaded, it focuses the title box and selects its text so
 * typing replaces the suggested title.
 */
using System.Windows;
using ElbeLia.CloudManager.ViewModel;
using Zaldaren.Wpf.View;

namespace ElbeLia.CloudManager.View
{
    internal sealed partial class SaveToCloudLibraryDialog : DialogWindow
    {
        public SaveToCloudLibraryDialog(SaveToCloudLibraryDialogViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();

            Loaded += (_, _) =>
            {
                ProjectTitleTextBox.Focus();
                ProjectTitleTextBox.SelectAll();
            };
        }
    }
}
