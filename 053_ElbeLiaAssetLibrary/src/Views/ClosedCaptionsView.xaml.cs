/*
 * Hands this view to any ClosedCaptionsViewModel set as its data context. A caption button click
 * opens that button's context menu below the main button.
 */
using ElbeLia.AssetLibrary.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ElbeLia.AssetLibrary.Views
{
    [ExcludeFromCodeCoverage]
    internal partial class ClosedCaptionsView : UserControl
    {
        public ClosedCaptionsView()
        {
            InitializeComponent();

            this.DataContextChanged += (sender, args) =>
            {
                // Other data-context types are ignored, and an earlier view model keeps its View
                // reference.
                if (args.NewValue is ClosedCaptionsViewModel viewModel)
                {
                    viewModel.View = this;
                }
            };
        }

        private void CaptionButtonOnClick(object sender, RoutedEventArgs e)
        {
            // Nothing happens when the sender is not a Button or has no context menu.
            if (sender is Button button)
            {
                ContextMenu contextMenu = button.ContextMenu;

                if (contextMenu != null)
                {
                    contextMenu.PlacementTarget = this.MainButton;
                    contextMenu.Placement = PlacementMode.Bottom;

                    contextMenu.IsOpen = true;
                }
            }
        }
    }
}
