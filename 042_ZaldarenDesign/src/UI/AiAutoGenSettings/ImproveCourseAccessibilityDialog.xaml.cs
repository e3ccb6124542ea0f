/*
 * Shows the course accessibility view model as a dialog and ends it with the bool result raised by
 * the view model's CloseRequested.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.UI.AiAutoGenSettings
{
    public partial class ImproveCourseAccessibilityDialog : DialogWindow
    {
        public ImproveCourseAccessibilityDialog (ImproveCourseAccessibilityViewModel viewModel)
        {
            InitializeComponent();
            viewModel.CloseRequested += OnClose;
            this.DataContext = viewModel;
        }

        private void OnClose(object sender, ThreeSixty.Model.EventArgs<bool> e)
        {
            // Only a sender of the view model type is handled, and its handler is removed before
            // RequestClose.
            if (sender is ImproveCourseAccessibilityViewModel viewModel)
            {
                viewModel.CloseRequested -= OnClose;
                RequestClose(e.Value);
            }
        }
    }
}
