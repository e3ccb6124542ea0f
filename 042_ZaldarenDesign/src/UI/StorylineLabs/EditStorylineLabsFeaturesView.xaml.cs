/*
 * Code-behind for a WPF view bound to the features view model. It closes when the view model asks,
 * calls CancelSave when the window closes, and moves focus to the toggle switch of a feature the
 * view model refuses.
 */
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.UI.StorylineLabs
{
    public partial class EditStorylineLabsFeaturesView
    {
        private readonly EditStorylineLabsFeaturesViewModel viewModel;

        public EditStorylineLabsFeaturesView(EditStorylineLabsFeaturesViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            this.viewModel = viewModel;

            viewModel.CloseRequested += (_, _) => RequestClose(true);
            viewModel.FeatureRefused += OnFeatureRefused;

            // Any close that raises Closing also calls CancelSave on the view model.
            Closing += (_, _) => viewModel.CancelSave();
        }

        protected override void OnClosed(System.EventArgs e)
        {
            viewModel.FeatureRefused -= OnFeatureRefused;

            base.OnClosed(e);
        }

        private void OnFeatureRefused(object sender, Utility.TypedEventArgs<StorylineLabsFeatureListItemViewModel> e)
        {
            // ContainerFromItem returns null when the item has no generated container, such as a
            // virtualized row; the null-conditionals then skip focusing.
            var container = FeaturesList.ItemContainerGenerator.ContainerFromItem(e.Value);
            var toggle = container?.FindChild<Wpf.Controls.ToggleSwitch>();
            toggle?.Focus();
        }
    }
}
