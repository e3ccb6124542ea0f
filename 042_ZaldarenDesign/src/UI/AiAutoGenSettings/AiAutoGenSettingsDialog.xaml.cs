/*
 * Hosts the AI auto gen settings view model as a dialog and closes with the bool the view model
 * raises in CloseRequested.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.UI.AiAutoGenSettings
{
    public partial class AiAutoGenSettingsDialog : DialogWindow
    {
        public AiAutoGenSettingsDialog (AiAutoGenSettingsViewModel viewModel)
        {
            InitializeComponent();
            viewModel.CloseRequested += OnClose;
            this.DataContext = viewModel;
        }

        private void OnClose(object sender, ThreeSixty.Model.EventArgs<bool> e)
        {
            if (sender is AiAutoGenSettingsViewModel viewModel)
            {
                // Unsubscribes before closing, so the view model no longer refers to this dialog.
                viewModel.CloseRequested -= OnClose;
                RequestClose(e.Value);
            }
        }
    }
}
