/*
 * Delays showing its Content until the control overlaps the visible area of an enclosing
 * ScrollContentPresenter. The template's "Presenter" stays empty at first. After each layout pass
 * the control tests whether it is in view; the first time it is, it unsubscribes and copies
 * Content and ContentTemplate into the presenter. The control is not a tab stop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Wpf.View;

namespace Zaldaren.Wpf.Controls
{
    public class LazyControl : ContentControl
    {
        private ContentPresenter lazyChild;

        static LazyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LazyControl), new FrameworkPropertyMetadata(typeof(LazyControl)));
            IsTabStopProperty.OverrideMetadata(typeof(LazyControl), new FrameworkPropertyMetadata(false));
        }

        public override void OnApplyTemplate()
        {
            // Without a ContentPresenter named "Presenter" no layout handler is attached, so the
            // content is never copied over.
            lazyChild = GetTemplateChild("Presenter") as ContentPresenter;
            if (lazyChild != null)
            {
                LayoutUpdated += HandleLayoutUpdated;
            }
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Example: with a viewport 200 high and this element 100 high placed 250 down, the bounds
        /// start at y = 250, below the host rect, so the result is false. With no
        /// ScrollContentPresenter ancestor the result is always false.
        /// </summary>
        private bool IsInView()
        {
            // Find the scrollviewer
            var scroll = this.FindParent<ScrollContentPresenter>();
            if (scroll != null)
            {
                var hostRect = new Rect(0, 0, scroll.ActualWidth, scroll.ActualHeight);
                var elementRect = new Rect(0, 0, ActualWidth, ActualHeight);
                var bounds = this.TransformToAncestor(scroll).TransformBounds(elementRect);
                return hostRect.IntersectsWith(bounds);
            }
            return false;
        }

        private void Materialize()
        {
            lazyChild.Content = Content;
            lazyChild.ContentTemplate = ContentTemplate;
        }

        private void HandleLayoutUpdated(object sender, EventArgs args)
        {
            if (IsInView())
            {
                // Unsubscribing before copying the content makes materialization happen once; the
                // layout passes that follow no longer run the visibility test.
                LayoutUpdated -= HandleLayoutUpdated;
                Materialize();
            }
        }
    }
}
