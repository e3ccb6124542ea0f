/*
 * Wraps a WPF text control and exposes what a placeholder renderer needs. Visibility and focus
 * events are forwarded straight to the control, and the placeholder text and brush are read from
 * attached properties. It also supplies font settings and the position and width of the inner text
 * area. Subclasses supply only HasText. Position and width come from searching the control's
 * visual tree for a ScrollContentPresenter and the IScrollInfo element inside it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Zaldaren.Wpf.View.Internal
{
    internal abstract class PlaceholderTextControl<TTextControl> : IPlaceholderTextControl
        where TTextControl : Control
    {
        private readonly TTextControl textControl;

        /// <summary>
        /// Adding or removing a handler goes straight to the wrapped control, so subscribers see
        /// the control itself as sender.
        /// </summary>
        public event DependencyPropertyChangedEventHandler IsVisibleChanged
        {
            add => textControl.IsVisibleChanged += value;
            remove => textControl.IsVisibleChanged -= value;
        }

        public event DependencyPropertyChangedEventHandler IsKeyboardFocusWithinChanged
        {
            add => textControl.IsKeyboardFocusWithinChanged += value;
            remove => textControl.IsKeyboardFocusWithinChanged -= value;
        }

        public Boolean IsVisible => textControl.IsVisible;

        public Boolean IsKeyboardFocusWithin => textControl.IsKeyboardFocusWithin;

        public UIElement TextControl => textControl;

        public String PlaceholderText => View.AttachedProperties.TextControl.GetPlaceholderText( textControl );

        public Brush TextForeground => View.AttachedProperties.TextControl.GetPlaceholderTextForeground( textControl );

        public abstract Boolean HasText { get; }

        /// <summary>
        /// Starts from the inner text view's origin mapped into the control's coordinates. It then
        /// adds the offset of the first ContainerVisual found under that view, except for a
        /// wrapping TextBox, where the view origin is used as is.
        /// </summary>
        public Point TextTopLeft
        {
            get
            {
                var offset = TextBoxView.TranslatePoint( new Point( 0, 0 ), TextControl );
                var left = TextLineDrawingVisual;
                if ( left != null )
                {
                    if ( TextControl is TextBox textBox && textBox.TextWrapping == TextWrapping.Wrap )
                    {
                        return offset;
                    }

                    var vector = left.Offset;
                    offset.Offset( vector.X, vector.Y );
                }

                return offset;
            }
        }

        public Double TextWidth => TextBoxView.ActualWidth;

        public Typeface Typeface => new Typeface( textControl.FontFamily, textControl.FontStyle, textControl.FontWeight, textControl.FontStretch );

        public Double FontSize => textControl.FontSize;

        /// <summary>
        /// Always one; nothing in the base offers a way to change it.
        /// </summary>
        public Int32 MaxLines { get; } = 1;

        /// <summary>
        /// Depth-first lookup: the first ScrollContentPresenter under the control, then the first
        /// IScrollInfo under that, kept only if it is a FrameworkElement and otherwise null.
        /// </summary>
        private FrameworkElement TextBoxView => TextControl.FindChild<ScrollContentPresenter>().FindChild<IScrollInfo>() as FrameworkElement;

        private ContainerVisual TextLineDrawingVisual => TextBoxView.FindChild<ContainerVisual>();

        protected PlaceholderTextControl( TTextControl textControl )
        {
            this.textControl = textControl;
        }
    }
}
