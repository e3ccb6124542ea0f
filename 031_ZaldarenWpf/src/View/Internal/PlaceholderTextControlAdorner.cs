/*
 * Draws a control's placeholder text in its adorner layer while the control is empty, unfocused
 * and has a placeholder set. The adorner attaches itself to the control's layer on construction
 * and whenever the control becomes visible. It detaches when the control becomes hidden or the
 * adorner is disposed, while focus changes only trigger a redraw. Text, font, brush, width and
 * position are all read from the IPlaceholderTextControl at each render.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Zaldaren.Wpf.View.Internal
{
    internal sealed class PlaceholderTextControlAdorner : Adorner, IDisposable
    {
        private AdornerLayer adornerLayer;
        private readonly IPlaceholderTextControl placeholderTextControl;
        private Boolean disposed;

        /// <summary>
        /// The setter keeps layer membership in sync: moving to another layer removes the adorner
        /// from the old one before adding it to the new one, and null just detaches it.
        /// </summary>
        private AdornerLayer AdornerLayer
        {
            get
            {
                return adornerLayer;
            }

            set
            {
                if ( adornerLayer == value )
                {
                    return;
                }

                adornerLayer?.Remove( this );
                adornerLayer = value;
                adornerLayer?.Add( this );
            }
        }

        /// <summary>
        /// Any failing check hides the placeholder: no layer, text present, focus inside the
        /// control, or a null or empty placeholder.
        /// </summary>
        private Boolean CanRenderPlaceholderText
        {
            get
            {
                if ( AdornerLayer == null )
                {
                    return false;
                }

                if ( placeholderTextControl.HasText )
                {
                    return false;
                }

                if ( placeholderTextControl.IsKeyboardFocusWithin )
                {
                    return false;
                }

                if ( String.IsNullOrEmpty( placeholderTextControl.PlaceholderText ) )
                {
                    return false;
                }

                return true;
            }
        }

        public PlaceholderTextControlAdorner( IPlaceholderTextControl placeholderTextControl )
            : base( placeholderTextControl.TextControl )
        {
            this.placeholderTextControl = placeholderTextControl;
            // Non-focusable and not hit-testable, so the overlay never takes focus or mouse input
            // from the control beneath.
            Focusable = false;
            IsHitTestVisible = false;

            placeholderTextControl.IsKeyboardFocusWithinChanged += AdornedTextBox_IsKeyboardFocusWithinChanged;
            this.placeholderTextControl.TextControl.IsVisibleChanged += TextControl_IsVisibleChanged;

            // GetAdornerLayer returns null when no layer exists above the control yet; the
            // visibility handler tries again once the control becomes visible.
            SetAdornerLayer();
        }

        public void Dispose()
        {
            if ( !disposed )
            {
                RemoveAdornerLayer();
                // Focus and visibility are unsubscribed, so the adorner is not attached to a layer
                // again.
                placeholderTextControl.IsKeyboardFocusWithinChanged -= AdornedTextBox_IsKeyboardFocusWithinChanged;
                placeholderTextControl.TextControl.IsVisibleChanged -= TextControl_IsVisibleChanged;

                disposed = true;
            }

            GC.SuppressFinalize( this );
        }

        protected override void OnRender( DrawingContext drawingContext )
        {
            if ( !CanRenderPlaceholderText )
            {
                return;
            }

            // Text is formatted with the UI thread's current culture, left-to-right flow, the
            // control's font, the inner view's width as a cap and the line limit. A placeholder
            // too long for that space ends in an ellipsis instead of overflowing.
            var formattedText = new FormattedText(
                placeholderTextControl.PlaceholderText,
                AdornedElement.Dispatcher.Thread.CurrentCulture,
                FlowDirection.LeftToRight,
                placeholderTextControl.Typeface,
                placeholderTextControl.FontSize,
                placeholderTextControl.TextForeground,
                new NumberSubstitution(),
                TextFormattingMode.Display )
            {
                MaxLineCount = placeholderTextControl.MaxLines,
                Trimming = TextTrimming.CharacterEllipsis,
                MaxTextWidth = placeholderTextControl.TextWidth
            };

            drawingContext.DrawText( formattedText, placeholderTextControl.TextTopLeft );
        }

        private void AdornedTextBox_IsKeyboardFocusWithinChanged( Object sender, DependencyPropertyChangedEventArgs args ) => InvalidateVisual();

        private void TextControl_IsVisibleChanged( Object sender, DependencyPropertyChangedEventArgs args )
        {
            // A sender that is not a UIElement, or one turning hidden, detaches the adorner.
            if ( sender is UIElement element && element.IsVisible )
            {
                SetAdornerLayer();
            }
            else
            {
                RemoveAdornerLayer();
            }
        }

        private void SetAdornerLayer()
        {
            // When already attached, the current layer is kept instead of being looked up again.
            if ( AdornerLayer != null )
            {
                return;
            }

            AdornerLayer = AdornerLayer.GetAdornerLayer( placeholderTextControl.TextControl );
        }

        private void RemoveAdornerLayer() => AdornerLayer = null;
    }
}
