/*
 * When switched on for a TextBlock, watches binding updates to its Text and raises a UI Automation
 * LiveRegionChanged event, so assistive tools can announce the new text. If the TextBlock is
 * hidden when the update arrives, the announcement waits until it next becomes visible.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;

namespace Zaldaren.Wpf.View.AttachedProperties
{
    public static class LiveRegion
    {
        public static readonly DependencyProperty AnnouncesTextChangesProperty =
            DependencyProperty.RegisterAttached(
                "AnnouncesTextChanges",
                typeof(bool),
                typeof(LiveRegion),
                new PropertyMetadata(false, OnAnnouncesTextChangesChanged));

        /// <summary>
        /// A single cached delegate lets RemoveHandler find and drop the exact instance that
        /// AddHandler registered.
        /// </summary>
        private static readonly EventHandler<DataTransferEventArgs> TargetUpdatedHandler = OnTargetUpdated;

        public static bool GetAnnouncesTextChanges(DependencyObject element)
        {
            return (bool)element.GetValue(AnnouncesTextChangesProperty);
        }

        public static void SetAnnouncesTextChanges(DependencyObject element, bool value)
        {
            element.SetValue(AnnouncesTextChangesProperty, value);
        }

        private static void OnAnnouncesTextChangesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element))
            {
                return;
            }

            // Removing first keeps at most one handler whether the value is set to true again or
            // turned off.
            element.RemoveHandler(Binding.TargetUpdatedEvent, TargetUpdatedHandler);

            if ((bool)e.NewValue)
            {
                // TargetUpdated is raised only for bindings that set NotifyOnTargetUpdated.
                element.AddHandler(Binding.TargetUpdatedEvent, TargetUpdatedHandler);
            }
        }

        private static void OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Updates to any other bound property are ignored.
            if (!ReferenceEquals(e.Property, System.Windows.Controls.TextBlock.TextProperty))
            {
                return;
            }

            // The sender is the element the handler was added to, so only a loaded TextBlock with
            // non-empty text announces.
            if (!(sender is System.Windows.Controls.TextBlock { IsLoaded: true } textBlock) || string.IsNullOrEmpty(textBlock.Text))
            {
                return;
            }

            // Unsubscribing first leaves one pending handler after several hidden updates, and an
            // update while visible cancels any pending one.
            textBlock.IsVisibleChanged -= OnIsVisibleChanged;

            if (textBlock.IsVisible)
            {
                Announce(textBlock);
            }
            else
            {
                textBlock.IsVisibleChanged += OnIsVisibleChanged;
            }
        }

        private static void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)sender;
            if (!element.IsVisible)
            {
                return;
            }

            // A one-shot handler: it removes itself once the element is visible, so later
            // visibility changes do not announce again.
            element.IsVisibleChanged -= OnIsVisibleChanged;
            Announce(element);
        }

        private static void Announce(UIElement element)
        {
            // Reuses the element's existing automation peer or creates one. Elements with no peer
            // are skipped.
            var peer = UIElementAutomationPeer.FromElement(element)
                ?? UIElementAutomationPeer.CreatePeerForElement(element);

            if (peer is null)
            {
                return;
            }

            peer.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
        }
    }
}
