/*
 * A popup window for picking a language, whose top-right corner is placed at a ribbon button's
 * bottom-right point, which the view model supplies in device pixels. On load and on height
 * changes it caps the language list's height from the screen's work area. When the progress panel
 * shows, it re-measures itself and re-anchors its right edge. It announces progress text to screen
 * readers and closes through the view model when deactivated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Zaldaren.Wpf.ViewModel;
using WindowsForms = System.Windows.Forms;

namespace Zaldaren.Wpf.View
{
    using Drawing = System.Drawing;

    public partial class RibbonLanguageSwitcher
    {
        /// <summary>
        /// Step list as of the last announcement pass; new details are compared against it by index
        /// so unchanged text is not read again.
        /// </summary>
        private IReadOnlyList<TranslationProgressStep> announcedSteps;
        private readonly RibbonLanguageSwitcherViewModel viewModel;
        /// <summary>
        /// The list's MaxHeight from XAML, passed as the preferred value to every later height
        /// calculation.
        /// </summary>
        private readonly double preferredLanguageListMaxHeight;

        public RibbonLanguageSwitcher(RibbonLanguageSwitcherViewModel viewModel)
        {
            this.viewModel = viewModel;
            InitializeComponent();
            DataContext = viewModel;
            // Must follow InitializeComponent, since that is when the named scroll viewer and its
            // XAML MaxHeight exist.
            preferredLanguageListMaxHeight = languageListScrollViewer.MaxHeight;
            announcedSteps = viewModel.TranslationProgress.Steps;
            viewModel.TranslationProgress.PropertyChanged += TranslationProgress_OnPropertyChanged;
            viewModel.TranslationProgress.PropertyChanged += OnTranslationProgressChanged;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Both handlers are detached so the view model's progress object no longer refers to
            // this closed window.
            viewModel.TranslationProgress.PropertyChanged -= TranslationProgress_OnPropertyChanged;
            viewModel.TranslationProgress.PropertyChanged -= OnTranslationProgressChanged;
            base.OnClosed(e);
        }

        private void OnTranslationProgressChanged(object sender, PropertyChangedEventArgs e)
        {
            // The progress panel occupies layout space while visible, so refit the popup's bounds as it appears.
            if (e.PropertyName != "IsVisible" || !IsLoaded)
            {
                return;
            }

            // Deferred to Loaded priority so the newly visible panel has been laid out before the
            // window measures itself.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(FitToContent));
        }

        private void FitToContent()
        {
            if (!IsLoaded)
            {
                return;
            }

            // Recompute the natural size, then keep the window's right edge anchored at the ribbon button.
            SizeToContent = SizeToContent.Manual;
            // Switching to Manual and back forces WPF to recompute the window size from its
            // content, even if it was already WidthAndHeight.
            SizeToContent = SizeToContent.WidthAndHeight;
            UpdateLayout();
            // ActualWidth is read after UpdateLayout so the new width counts; a button edge at X
            // 900 and a width of 300 put Left at 600.
            Left = FromDevice(viewModel.ButtonRightBottom).X - ActualWidth;

            InvalidateVisual();
        }

        private void RibbonLanguagePicker_OnDeactivated(object sender, EventArgs e)
        {
            IsHitTestVisible = false;
            // this prevents some weird popup on mouse down
            Dispatcher.BeginInvoke(new Action(() =>
            {
                viewModel.CloseCommand.Execute(null);                
            }));
        }

        private void ScrollViewer_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // By default the mouse wheel will propagate it's event to the parent list box
            // this should only scroll the scroll viewer for the list box.
            if (sender is ScrollViewer scroll)
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset - e.Delta);

            // Subtracting Delta scrolls up for a forward wheel turn, whose Delta is positive;
            // marking the event handled keeps the outer list from scrolling too.
            e.Handled = true;
        }

        private void RibbonLanguageSwitcher_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Anchor the window's top-right corner at the ribbon button's bottom-right point, given in device pixels.
            var point = FromDevice(viewModel.ButtonRightBottom);

            Left = point.X - Width;
            Top = point.Y;

            FitToWorkArea();
        }

        private void RibbonLanguageSwitcher_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Top and ActualHeight feed the list cap, so only height changes refit it; before
            // load, OnLoaded does the first fit itself.
            if (IsLoaded && e.HeightChanged)
            {
                FitToWorkArea();
            }
        }

        private void FitToWorkArea()
        {
            var screen = WindowsForms.Screen.FromPoint(viewModel.ButtonRightBottom);
            var workAreaBottom = FromDevice(new Drawing.Point(screen.WorkingArea.Left, screen.WorkingArea.Bottom)).Y;
            languageListScrollViewer.MaxHeight = LanguageSwitcherLayout.CalculateLanguageListMaxHeight(
                workAreaBottom,
                Top,
                ActualHeight,
                languageListScrollViewer.ActualHeight,
                preferredLanguageListMaxHeight);
        }

        private Point FromDevice(Drawing.Point devicePoint)
        {
            var point = new Point(devicePoint.X, devicePoint.Y);
            var source = PresentationSource.FromVisual(this);
            var compositionTarget = source?.CompositionTarget;

            // Without a presentation source there is no device transform and the point passes
            // through unchanged; with one at 150% scaling, a device X of 300 becomes 200.
            return compositionTarget == null
                ? point
                : compositionTarget.TransformFromDevice.Transform(point);
        }

        private void TranslationProgress_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsLoaded)
            {
                return;
            }

            switch (e.PropertyName)
            {
                // The header text block always exists, so its change is announced at once.
                case "HeaderText":
                    AnnounceLiveRegion(translationProgressHeaderTextBlock);
                    break;
                case "Steps":
                    // ItemsSource replacement notifies before the new ItemContainerGenerator children
                    // are realized, so defer detail announcements to the next layout pass.
                    Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(AnnounceChangedStepDetails));
                    break;
            }
        }

        private void AnnounceChangedStepDetails()
        {
            var steps = viewModel.TranslationProgress.Steps;
            for (var i = 0; i < steps.Count; i++)
            {
                // A step beyond the end of the previous list counts as having no earlier detail;
                // with previous details ["a"] and current ["a", "b"], only index 1 is announced.
                var previousDetail = i < announcedSteps.Count ? announcedSteps[i].Detail : null;
                if (string.IsNullOrEmpty(steps[i].Detail) || steps[i].Detail == previousDetail)
                {
                    continue;
                }

                var row = translationProgressStepsItemsControl.ItemContainerGenerator.ContainerFromIndex(i) as ContentPresenter;
                if (row?.FindChildByName<TextBlock>("stepDetailTextBlock") is { IsVisible: true } detailTextBlock)
                {
                    AnnounceLiveRegion(detailTextBlock);
                }
            }

            announcedSteps = steps;
        }

        private static void AnnounceLiveRegion(UIElement element)
        {
            // Reuses the element's existing automation peer or creates one, and does nothing if
            // neither yields a peer.
            var peer = UIElementAutomationPeer.FromElement(element) ?? UIElementAutomationPeer.CreatePeerForElement(element);
            peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
        }
    }
}
