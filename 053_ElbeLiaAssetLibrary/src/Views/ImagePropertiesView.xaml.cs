/*
 * Shows image asset properties with a preview that stacks borders for multi-selection and lets the
 * user pan across an oversized image. Panning is not a stored flag. It is read from the Viewbox
 * stretch, which mouse enter sets to None and mouse leave resets to Uniform, and UpdateImageBorder
 * reads it again each time to choose border styles. Selection and data-context changes queue
 * UpdateImageBorder on the dispatcher. Clicking the image marks its metadata as previewing and
 * records an analytics event.
 */
using static Zaldaren.Instances;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Metadata;
using ElbeLia.AssetLibrary.ViewModels;
using Zaldaren.Wpf.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace ElbeLia.AssetLibrary.Views
{
    [SuppressMessage("Major Code Smell", "S4200:Native methods should be wrapped", Justification = "<Pending>")]
    [ExcludeFromCodeCoverage]
    internal sealed partial class ImagePropertiesView
    {
        public ImagePropertiesView()
        {
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is AssetPropertiesViewModelBase oldVm)
            {
                oldVm.PropertyChanged -= this.AssetPropertiesViewPropertyChanged;
            }

            if (e.NewValue is AssetPropertiesViewModelBase newVm)
            {
                newVm.PropertyChanged += this.AssetPropertiesViewPropertyChanged;
            }

            // The update is queued rather than called at once, so it runs after the data-context
            // change finishes. When the new value is not the view model type, the queued update
            // does nothing.
            this.Dispatcher.BeginInvoke(new MethodInvoker(this.UpdateImageBorder));
        }

        private void AssetPropertiesViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItems")
            {
                this.Dispatcher.BeginInvoke(new MethodInvoker(this.UpdateImageBorder));
            }
        }

        /// <summary>
        /// True only when a Viewbox is found inside ImageBorder and its stretch is None, which is
        /// the state Image_OnMouseEnter sets.
        /// </summary>
        private bool IsPanning
        {
            get
            {
                Viewbox viewBox = this.ImageBorder.FindChild<Viewbox>();
                if (viewBox == null)
                {
                    return false;
                }

                return viewBox.Stretch == Stretch.None;
            }
        }

        /// <summary>
        /// While panning, only the single border shows, whatever the count. Otherwise one item
        /// gives single, hidden, hidden; two give stack, stack, hidden; three or more give stack,
        /// stack, image; zero gives stack, hidden, hidden.
        /// </summary>
        private void UpdateImageBorder()
        {
            if (this.DataContext is AssetPropertiesViewModelBase viewModel)
            {
                int itemCount = viewModel.SelectedItems.Count;

                Style hiddenImageStyle = this.FindResource("HiddenImageBorderStyle") as Style;
                Style singleImageStyle = this.FindResource("SingleImageBorderStyle") as Style;

                if (this.IsPanning)
                {
                    this.ImageBorder.Style = singleImageStyle;
                    this.ImageBorderForTwoImages.Style = hiddenImageStyle;
                    this.ImageBorderForMultipleImages.Style = hiddenImageStyle;
                    this.ZoomPanBorder.BorderThickness = new Thickness(0);
                }
                else
                {
                    Style stackImageStyle = this.FindResource("StackImageBorderStyle") as Style;
                    Style imageBorderStyle = this.FindResource("ImageBorderStyle") as Style;

                    this.ImageBorder.Style = itemCount == 1 ? singleImageStyle : stackImageStyle;
                    this.ImageBorderForTwoImages.Style = itemCount > 1 ? stackImageStyle : hiddenImageStyle;
                    this.ImageBorderForMultipleImages.Style = itemCount > 2 ? imageBorderStyle : hiddenImageStyle;
                    this.ZoomPanBorder.BorderThickness = new Thickness(0);
                }

                if (!this.IsPanning && itemCount > 1)
                {
                    // The outer border shifts 3 px right and down, and the negative right and
                    // bottom margins keep its size, which leaves room for the stacked look.
                    this.OuterBorder.Margin = new Thickness(3, 3, -3, -3);
                    this.OuterBorder.Padding = new Thickness(3);
                }
                else
                {
                    this.OuterBorder.Margin = new Thickness(0);
                    this.OuterBorder.Padding = new Thickness(0);
                }
            }
        }

        private void ImageOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is AssetPropertiesViewModelBase viewModel)
            {
                // Only image metadata is marked as previewing and tracked; other asset types do
                // nothing on click.
                if (viewModel.SelectedItem.Metadata is AssetLibraryImageMetadata imageMetadata)
                {
                    imageMetadata.IsPreviewing = true;

                    Analytics.Track("media-library-preview",
                        new Dictionary<string, object>
                        {
                            { "media-library-type", viewModel.ItemType.ToAnalyticsValue() }
                        });
                }
            }
        }

        /// <summary>
        /// Moves the image opposite to the cursor, so the cursor's relative position in the border
        /// maps to the same relative spot in the image. For example, a 2000 px wide image in a 500
        /// px border with the cursor at x=250 gives left = -1500 * 0.5 = -750.
        /// </summary>
        private void ZoomPanBorder_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!this.IsPanning)
            {
                return;
            }

            if (sender is Border border)
            {
                Decorator viewbox = border.FindChild<Viewbox>();

                if (viewbox.Child is Image image)
                {
                    // Get the current point in the border element
                    System.Windows.Point currentPoint = e.GetPosition(border);

                    // Calculate the displacement of the image
                    double left = -(image.ActualWidth - border.ActualWidth) * (currentPoint.X / border.ActualWidth);
                    double top = -(image.ActualHeight - border.ActualHeight) * (currentPoint.Y / border.ActualHeight);

                    // The offsets are clamped between minus the image size and zero, so the image
                    // is never pushed right of or below the border's origin.
                    TranslateTransform transform = new TranslateTransform(Math.Max(-image.ActualWidth, Math.Min(0, left)), Math.Max(-image.ActualHeight, Math.Min(0, top)));
                    image.RenderTransform = transform;
                }
            }
        }

        /// <summary>
        /// Restores uniform stretch and clears the pan offset. The border refresh then sees
        /// IsPanning as false and restores the stacked styles.
        /// </summary>
        private void ZoomPanBorder_OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is Border border)
            {
                // Get the viewbox inside the border
                Viewbox viewbox = border.FindChild<Viewbox>();
                viewbox.Stretch = Stretch.Uniform;

                // Reset Image to center
                viewbox.Child.RenderTransform = Transform.Identity;

                this.UpdateImageBorder();
            }
        }

        private void Image_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Only show the image at full size when it is larger than the Zoom Pan Border
            if (sender is Image image)
            {
                // Panning starts when either dimension exceeds the border. For example, an 800x400
                // image in a 600x600 border qualifies because of its width.
                if (image.DesiredSize.Width > this.ZoomPanBorder.ActualWidth || image.DesiredSize.Height > this.ZoomPanBorder.ActualHeight)
                {
                    if (image.Parent is Viewbox viewbox)
                    {
                        viewbox.Stretch = Stretch.None;

                        this.UpdateImageBorder();
                    }
                }
            }
        }
    }
}
