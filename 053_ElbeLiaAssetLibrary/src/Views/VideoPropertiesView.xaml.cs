/*
 * Code-behind for a properties panel that shows up to three stacked image borders and sizes a
 * video player to fit. When the DataContext changes, it moves its PropertyChanged subscription
 * from the old view model to the new one. Both a DataContext change and a change to SelectedItems
 * queue ApplyStyle on the dispatcher. ApplyStyle chooses border styles from the selection count
 * and then calls RepositionPlayer. RepositionPlayer also runs after every arrange pass, scaling
 * the player to the video's aspect ratio inside the padded outer border.
 */
using ElbeLia.AssetLibrary.Metadata;
using ElbeLia.AssetLibrary.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DependencyPropertyChangedEventArgs = System.Windows.DependencyPropertyChangedEventArgs;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace ElbeLia.AssetLibrary.Views
{
    /// <summary>
    /// Interaction logic for VideoPropertiesView.xaml
    /// </summary>
    internal sealed partial class VideoPropertiesView
    {
        /// <summary>
        /// These resource keys must exist in the view's resources, because FindResource throws when
        /// a key is missing.
        /// </summary>
        public const string HiddenImageBorderStyleName = "HiddenImageBorderStyleName";
        public const string StackImageBorderStyleName = "StackImageBorderStyleName";
        public const string SingleImageBorderStyleName = "SingleImageBorderStyleName";

        public VideoPropertiesView()
        {
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is AssetPropertiesViewModelBase oldViewModelBase)
            {
                oldViewModelBase.PropertyChanged -= AssetPropertiesViewPropertyChanged;
            }

            if (e.NewValue is AssetPropertiesViewModelBase newViewModelBase)
            {
                newViewModelBase.PropertyChanged += AssetPropertiesViewPropertyChanged;
            }

            // can't have UI control properties be bound to view model!! 
            // doesn't work with WPF, so we need to just do it manually
            Dispatcher.BeginInvoke(new MethodInvoker(ApplyStyle));
        }

        /// <summary>
        /// The layout pass supplies current ActualWidth and ActualHeight values, and
        /// RepositionPlayer reads them to compute the player size.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var size = base.ArrangeOverride(arrangeBounds);

            // Normally we should be able to bind to Width and Height but it doesn't seem to work within
            // a grid cell even with a FindAncestor binding to the Grid,
            // so we are code'ing this manually

            RepositionPlayer();

            return size;
        }

        private void AssetPropertiesViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedItems changes restyle the borders; other property notifications are
            // ignored.
            if (e.PropertyName == nameof(AssetPropertiesViewModelBase.SelectedItems))
            {
                if (DataContext is not null)
                {
                    Dispatcher.BeginInvoke(new MethodInvoker(ApplyStyle));
                }
            }
        }

        private void ApplyStyle()
        {
            if (DataContext is not AssetPropertiesViewModelBase viewModel)
            {
                return;
            }

            // The count is capped at 3 because only three border elements exist.
            int numberOfImages = Math.Min(3, viewModel.SelectedItems.Count);

            var hiddenImage = FindResource(HiddenImageBorderStyleName) as Style;
            var imageStyle = FindResource(SingleImageBorderStyleName) as Style;
            var stackStyle = FindResource(StackImageBorderStyleName) as Style;

            // Tracing the styles: with one item, the borders get single, hidden and hidden styles.
            // With two items they get stack, stack and hidden. With three or more they get stack
            // on all three. With zero items they get stack, hidden and hidden.
            ImageBorder.Style = numberOfImages == 1 ? imageStyle : stackStyle;
            ImageBorderForTwoImages.Style = numberOfImages > 1 ? stackStyle : hiddenImage;
            ImageBorderForMultipleImages.Style = numberOfImages > 2 ? stackStyle : hiddenImage;

            RepositionPlayer();
        }

        private void RepositionPlayer()
        {
            if (DataContext is not AssetPropertiesViewModelBase viewModel)
            {
                return;
            }

            int numberOfImages = Math.Min(3, viewModel.SelectedItems.Count);

            // The player is resized only when the selected item's metadata is video metadata;
            // otherwise its current size stays.
            if (viewModel.SelectedItem?.Metadata is AssetLibraryVideoMetadata videoMetaData)
            {
                // The left padding grows by 3 for each extra stacked image, for example 18 with
                // three images, to make room for the offset borders.
                OuterBorder.Padding = new Thickness(12 + (3 * (numberOfImages - 1)), 12, 12, 12);

                var maxWidth = OuterBorder.ActualWidth - (OuterBorder.Padding.Left + OuterBorder.Padding.Right);
                var maxHeight = ActualHeight - (OuterBorder.Padding.Top + OuterBorder.Padding.Bottom);

                // The same 3-per-image stacking offset is removed from both dimensions of the
                // available space.
                maxWidth -= 3 * (numberOfImages - 1);
                maxHeight -= 3 * (numberOfImages - 1);

                // This guards against an unmeasured or too-small layout, which would otherwise
                // give a zero or negative divisor.
                if (maxWidth <= 0 || maxHeight <= 0)
                {
                    return;
                }

                var widthDivider = videoMetaData.Dimensions.Width / maxWidth;
                var heightDivider = videoMetaData.Dimensions.Height / maxHeight;

                // The larger ratio wins so the video fits both ways. For example, 1920x1080 in
                // 400x300 gives ratios 4.8 and 3.6, so the scale is 4.8 and the player is 400x225.
                var scaleFactor = Math.Max(widthDivider, heightDivider);

                VideoPlayer.Width = videoMetaData.Dimensions.Width / scaleFactor;
                VideoPlayer.Height = videoMetaData.Dimensions.Height / scaleFactor;
            }
        }
    }
}
