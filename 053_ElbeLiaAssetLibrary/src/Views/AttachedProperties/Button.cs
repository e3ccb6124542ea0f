/*
 * Defines three attached properties for WPF buttons: an image source string, a path data string
 * and a Canvas. Each getter and setter pair reads or writes its property on any element. All three
 * share one change callback that redraws the owning element, and that callback casts the owner to
 * a WPF Button, so setting a new value on any other element type throws.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.AssetLibrary.Views.AttachedProperties
{
    internal static class Button
    {
        /// <summary>
        /// Defaults to an empty string rather than null, so GetImageSource returns an empty string
        /// when the property was never set.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.RegisterAttached(
                "ImageSource",
                typeof(string),
                typeof(Button),
                new FrameworkPropertyMetadata(string.Empty,
                    FrameworkPropertyMetadataOptions.AffectsRender, OnVisualChanged));

        public static readonly DependencyProperty PathDataProperty =
            DependencyProperty.RegisterAttached(
                "PathData",
                typeof(string),
                typeof(Button),
                new FrameworkPropertyMetadata(string.Empty,
                    FrameworkPropertyMetadataOptions.AffectsRender, OnVisualChanged));

        /// <summary>
        /// Defaults to null, so GetCanvas returns null until a Canvas is assigned.
        /// </summary>
        public static readonly DependencyProperty CanvasProperty =
            DependencyProperty.RegisterAttached(
                "Canvas",
                typeof(Canvas),
                typeof(Button),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender, OnVisualChanged));

        public static string GetImageSource(DependencyObject element)
        {
            return (string)element.GetValue(ImageSourceProperty);
        }

        public static void SetImageSource(DependencyObject element, string value)
        {
            element.SetValue(ImageSourceProperty, value);
        }

        public static string GetPathData(DependencyObject element)
        {
            return (string)element.GetValue(PathDataProperty);
        }

        public static void SetPathData(DependencyObject element, string value)
        {
            element.SetValue(PathDataProperty, value);
        }

        public static Canvas GetCanvas(DependencyObject element)
        {
            return (Canvas)element.GetValue(CanvasProperty);
        }

        public static void SetCanvas(DependencyObject element, Canvas value)
        {
            element.SetValue(CanvasProperty, value);
        }

        /// <summary>
        /// AffectsRender already asks for a new render pass, and this explicit InvalidateVisual
        /// repeats the request for every property change.
        /// </summary>
        private static void OnVisualChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((System.Windows.Controls.Button)d).InvalidateVisual();
        }
    }
}
