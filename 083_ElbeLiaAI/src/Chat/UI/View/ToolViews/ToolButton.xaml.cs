/*
 * Code-behind for a split button, made of a primary part and a chevron toggle that opens a popup
 * menu list. It handles hover fill overlays and keyboard and mouse use of that menu. Mouse
 * handlers on the chrome root, the content grid and both parts work out which segment is under the
 * pointer and store it in hoverSegment. Each chrome handler then calls
 * UpdateSplitChromeAppearance, which collapses both overlays and shows at most the hovered one.
 * Element handlers are attached on Loaded and detached on Unloaded, and the view model's
 * PropertyChanged is hooked for each DataContext so an Enabled change repaints. Menu items run
 * their command on Enter, Space or mouse release, and then the menu closes and focus returns to
 * the chevron.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using Autofac;
using Zaldaren;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.UI.View.ToolViews
{
    public partial class ToolButton : UserControl
    {
        /// <summary>
        /// Attached flag set on SplitChromeRoot while the left button is down over it; while it is
        /// true and the pointer is over the root, no hover overlay is shown.
        /// </summary>
        public static readonly DependencyProperty IsPointerPressedProperty = DependencyProperty.RegisterAttached("IsPointerPressed", typeof(bool), typeof(ToolButton), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// None also covers the gap between the primary button's width and the toggle's left edge.
        /// </summary>
        private enum SplitHoverSegment
        {
            None,
            Left,
            Right
        }

        /// <summary>
        /// Resolved from the shared container at construction; used to run the popup focus work on
        /// the main thread.
        /// </summary>
        private readonly JoinableTaskFactory jtf =
            Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

        /// <summary>
        /// Last computed segment, read by ApplyHoverFillOverlaysOnly; reset to None when the
        /// pointer leaves.
        /// </summary>
        private SplitHoverSegment hoverSegment = SplitHoverSegment.None;
        /// <summary>
        /// Kept so the same instance can be unsubscribed even after DataContext has already
        /// changed.
        /// </summary>
        private ToolButtonViewModel? hookedViewModel;
        public static bool GetIsPointerPressed(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsPointerPressedProperty);
        }

        public static void SetIsPointerPressed(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPointerPressedProperty, value);
        }
        public ToolButton()
        {
            InitializeComponent();
            // Subscriptions are made in Loaded and removed in Unloaded, so a control removed from
            // the tree keeps no handlers on its parts or view model.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            HookViewModel();
            UpdateSplitChromeAppearance();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            HookViewModel();
            AttachSplitChromeHandlers();
            UpdateSplitChromeAppearance();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            UnhookViewModel();
            DetachSplitChromeHandlers();
        }

        private void AttachSplitChromeHandlers()
        {
            // Detaching first means a repeated Loaded cannot subscribe a handler twice, which
            // would run it twice per event.
            DetachSplitChromeHandlers();
            // Popup and toggle handlers are added only when both elements exist.
            if (SplitMenuPopup != null && SplitDropToggle != null)
            {
                SplitMenuPopup.Opened += SplitMenuPopup_Opened;
                SplitMenuPopup.Closed += SplitMenuPopup_Closed;
                SplitDropToggle.Checked += SplitDropToggle_ToggleMenuOpen;
                SplitDropToggle.Unchecked += SplitDropToggle_ToggleMenuOpen;
            }

            if (SplitChromeRoot != null)
            {
                SplitChromeRoot.MouseEnter += SplitChromeRoot_OnMouseEnter;
                SplitChromeRoot.MouseLeave += SplitChromeRoot_OnMouseLeave;
                SplitChromeRoot.PreviewMouseLeftButtonDown += SplitChromeRoot_OnPreviewMouseLeftButtonDown;
                SplitChromeRoot.PreviewMouseLeftButtonUp += SplitChromeRoot_OnPreviewMouseLeftButtonUp;
                SplitChromeRoot.IsEnabledChanged += SplitChromeRoot_OnIsEnabledChanged;
            }

            // The ?. form skips the subscription when the element is null.
            SplitContentGrid?.MouseMove += SplitContentGrid_OnMouseMove;
            SplitPrimaryButton?.MouseEnter += SplitPart_MouseEnter;
            SplitDropToggle?.MouseEnter += SplitPart_MouseEnter;
        }

        private void DetachSplitChromeHandlers()
        {
            if (SplitMenuPopup != null)
            {
                SplitMenuPopup.Opened -= SplitMenuPopup_Opened;
                SplitMenuPopup.Closed -= SplitMenuPopup_Closed;
            }

            if (SplitDropToggle != null)
            {
                SplitDropToggle.Checked -= SplitDropToggle_ToggleMenuOpen;
                SplitDropToggle.Unchecked -= SplitDropToggle_ToggleMenuOpen;
            }

            if (SplitChromeRoot != null)
            {
                SplitChromeRoot.MouseEnter -= SplitChromeRoot_OnMouseEnter;
                SplitChromeRoot.MouseLeave -= SplitChromeRoot_OnMouseLeave;
                SplitChromeRoot.PreviewMouseLeftButtonDown -= SplitChromeRoot_OnPreviewMouseLeftButtonDown;
                SplitChromeRoot.PreviewMouseLeftButtonUp -= SplitChromeRoot_OnPreviewMouseLeftButtonUp;
                SplitChromeRoot.IsEnabledChanged -= SplitChromeRoot_OnIsEnabledChanged;
            }

            SplitContentGrid?.MouseMove -= SplitContentGrid_OnMouseMove;
            SplitPrimaryButton?.MouseEnter -= SplitPart_MouseEnter;
            SplitDropToggle?.MouseEnter -= SplitPart_MouseEnter;
        }

        private void HookViewModel()
        {
            // Unhooking first prevents a double subscription, because both Loaded and
            // DataContextChanged call this.
            UnhookViewModel();
            // A DataContext of any other type leaves nothing hooked.
            if (DataContext is ToolButtonViewModel viewModel)
            {
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
                hookedViewModel = viewModel;
            }
        }

        private void UnhookViewModel()
        {
            if (hookedViewModel != null)
            {
                hookedViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            hookedViewModel = null;
        }

        private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only Enabled affects the overlays; other property changes are ignored.
            if (e.PropertyName == nameof(ToolButtonViewModel.Enabled))
            {
                UpdateSplitChromeAppearance();
            }
        }

        private void SplitChromeRoot_OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (SplitContentGrid != null)
            {
                UpdateHoverSegmentFromPosition(e.GetPosition(SplitContentGrid));
            }
            else
            {
                // Without the grid no position can be measured, so no segment is highlighted.
                hoverSegment = SplitHoverSegment.None;
            }

            UpdateSplitChromeAppearance();
        }

        private void SplitContentGrid_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (SplitContentGrid != null)
            {
                UpdateHoverSegmentFromPosition(e.GetPosition(SplitContentGrid));
            }

            UpdateSplitChromeAppearance();
        }

        private void SplitChromeRoot_OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (SplitChromeRoot != null)
            {
                // Clears the pressed flag on leave, so it does not stay set if the button is
                // released after the pointer has left.
                SetIsPointerPressed(SplitChromeRoot, false);
            }
            
            hoverSegment = SplitHoverSegment.None;
            UpdateSplitChromeAppearance();
        }

        private void SplitChromeRoot_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SplitChromeRoot != null)
            {
                // Preview events tunnel from the root before the child buttons see the press, so
                // the root sets the flag even if a child handles the bubbling event.
                SetIsPointerPressed(SplitChromeRoot, true);
            }

            UpdateSplitChromeAppearance();
        }

        private void SplitChromeRoot_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SplitChromeRoot != null)
            {
                SetIsPointerPressed(SplitChromeRoot, false);
            }

            UpdateSplitChromeAppearance();
        }

        private void SplitChromeRoot_OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateSplitChromeAppearance();
        }

        private void SplitDropToggle_ToggleMenuOpen(object sender, RoutedEventArgs e)
        {
            UpdateSplitChromeAppearance();
        }

        private void SplitPart_MouseEnter(object sender, MouseEventArgs e)
        {
            if (SplitContentGrid != null)
            {
                UpdateHoverSegmentFromPosition(e.GetPosition(SplitContentGrid));
            }

            UpdateSplitChromeAppearance();
        }

        /// <summary>
        /// Determines which split segment is under the pointer so the correct fill overlay is shown.
        /// </summary>
        private void UpdateHoverSegmentFromPosition(Point pInContentGrid)
        {
            // Any missing part, or a pointer not over the root, gives None.
            if (SplitChromeRoot == null || !SplitChromeRoot.IsMouseOver ||
                SplitContentGrid == null || SplitPrimaryButton == null || SplitDropToggle == null)
            {
                hoverSegment = SplitHoverSegment.None;
                return;
            }
            // Example: a primary width of 80 and a toggle edge at 81 give Left for x below 80,
            // Right for x of 81 or more, and None for x from 80 up to 81.
            var leftWidth = SplitPrimaryButton.ActualWidth;
            // The toggle's left edge is found by translating its origin into grid coordinates.
            var rightStartX = SplitDropToggle
                .TranslatePoint(new Point(0, 0), SplitContentGrid)
                .X;
            if (pInContentGrid.X < leftWidth)
            {
                hoverSegment = SplitHoverSegment.Left;
            }
            else if (pInContentGrid.X >= rightStartX)
            {
                hoverSegment = SplitHoverSegment.Right;
            }
            else
            {
                hoverSegment = SplitHoverSegment.None;
            }
        }

        /// <summary>
        /// Shows at most one hover fill overlay.
        /// </summary>
        private void UpdateSplitChromeAppearance()
        {
            // While the root is hidden, the overlays are left as they are.
            if (SplitChromeRoot == null || !SplitChromeRoot.IsVisible)
            {
                return;
            }

            // Collapsing both overlays first means each call starts clean, and at most one overlay
            // is shown afterward.
            HideSplitFillOverlays();

            // No hover fill while disabled, while the menu toggle is checked, or while pressed
            // with the pointer over the root.
            if (SplitChromeRoot.IsEnabled == false ||
                SplitDropToggle?.IsChecked == true ||
                (GetIsPointerPressed(SplitChromeRoot) && SplitChromeRoot.IsMouseOver))
            {
                return;
            }

            // The overlay shown comes from the last computed hoverSegment.
            if (SplitChromeRoot.IsMouseOver)
            {
                ApplyHoverFillOverlaysOnly();
            }
        }

        private void HideSplitFillOverlays()
        {
            if (SplitLeftFillOverlay != null)
            {
                SplitLeftFillOverlay.Visibility = Visibility.Collapsed;
            }

            if (SplitRightFillOverlay != null)
            {
                SplitRightFillOverlay.Visibility = Visibility.Collapsed;
            }
        }

        private void ApplyHoverFillOverlaysOnly()
        {
            // None matches no case, so both overlays stay collapsed.
            switch (hoverSegment)
            {
                case SplitHoverSegment.Left:
                    if (SplitLeftFillOverlay != null)
                    {
                        SplitLeftFillOverlay.Visibility = Visibility.Visible;
                    }

                    break;

                case SplitHoverSegment.Right:
                    if (SplitRightFillOverlay != null)
                    {
                        SplitRightFillOverlay.Visibility = Visibility.Visible;
                    }

                    break;
            }
        }

        private void SplitMenuPopup_Opened(object sender, EventArgs e)
        {
            if (SplitMenuListBox == null)
            {
                return;
            }

            // Forces a layout pass on the list as the popup opens, before its selection is
            // cleared.
            SplitMenuListBox.UpdateLayout();
            // Remove any inherited/persisted selection so keyboard Down moves to the first enabled row instead of stepping from a stale item.
            SplitMenuListBox.SelectedItem = null;

            // After the switch to the main thread, Task.Yield defers the rest past the current
            // work, so the list takes focus once the popup has opened; the task is not awaited.
            jtf.RunAsync(async () =>
            {
                await jtf.SwitchToMainThreadAsync();
                await System.Threading.Tasks.Task.Yield();
                // Guards against the list being gone by the time the deferred work runs.
                if (SplitMenuListBox == null)
                {
                    return;
                }

                Keyboard.Focus(SplitMenuListBox);
                // Cleared again after focusing, so the list still starts with no selection.
                SplitMenuListBox.SelectedItem = null;
            }).Forget();
        }

        private void SplitMenuPopupContent_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape anywhere in the popup content closes the menu and is marked handled.
            if (e.Key == Key.Escape)
            {
                CloseSplitMenuAndReturnFocusToChevron();
                e.Handled = true;
            }
        }

        private void SplitMenuListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is not ListBox lb)
            {
                return;
            }

            // With nothing selected, Down jumps to the first visible and enabled item and Up jumps
            // to the last one; if none qualify, the key stays unhandled.
            if (lb.SelectedItem == null && (e.Key == Key.Down || e.Key == Key.Up))
            {
                var first = lb.Items.OfType<ToolMenuItemViewModel>().FirstOrDefault(i => i.Visible && i.Enabled);
                var last = lb.Items.OfType<ToolMenuItemViewModel>().LastOrDefault(i => i.Visible && i.Enabled);
                var target = e.Key == Key.Down ? first : last;
                if (target != null)
                {
                    lb.SelectedItem = target;
                    lb.ScrollIntoView(target);
                    // Focusing the generated container lets later arrow keys move on from this
                    // item; if no container exists yet, only the selection is set.
                    if (lb.ItemContainerGenerator.ContainerFromItem(target) is ListBoxItem container)
                    {
                        container.Focus();
                    }

                    e.Handled = true;
                }

                return;
            }

            // Other keys fall through to the ListBox's own handling.
            if (e.Key != Key.Enter && e.Key != Key.Space)
            {
                return;
            }

            // A null Command makes the CanExecute comparison false, so such an item does nothing.
            if (lb.SelectedItem is not ToolMenuItemViewModel itemViewModel ||
                itemViewModel.Visible == false ||
                itemViewModel.Enabled == false ||
                itemViewModel.Command?.CanExecute(null) != true)
            {
                return;
            }

            itemViewModel.Command.Execute(null);
            CloseSplitMenuAndReturnFocusToChevron();
            e.Handled = true;
        }

        private void SplitMenuListBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is not ListBox lb ||
                e.OriginalSource is not DependencyObject source)
            {
                return;
            }

            // Maps the clicked element to its ListBoxItem; a release outside any item gives null
            // and is ignored.
            var container = ItemsControl.ContainerFromElement(lb, source) as ListBoxItem;
            if (container == null ||
                container.DataContext is not ToolMenuItemViewModel itemViewModel ||
                itemViewModel.Visible == false ||
                itemViewModel.Enabled == false ||
                itemViewModel.Command == null ||
                itemViewModel.Command.CanExecute(null) == false)
            {
                return;
            }

            // Runs the command only when it passes the same visible, enabled and CanExecute checks
            // as the keyboard path.
            itemViewModel.Command.Execute(null);
            CloseSplitMenuAndReturnFocusToChevron();
            e.Handled = true;
        }

        /// <summary>
        /// Unchecks the drop toggle and gives it keyboard focus; does nothing when the toggle is
        /// absent.
        /// </summary>
        private void CloseSplitMenuAndReturnFocusToChevron()
        {
            if (SplitDropToggle != null)
            {
                SplitDropToggle.IsChecked = false;
                Keyboard.Focus(SplitDropToggle);
            }
        }
        
        /// <summary>
        /// Keeps the toggle from staying checked after the popup has closed.
        /// </summary>
        private void SplitMenuPopup_Closed(object sender, EventArgs e)
        {
            if (SplitDropToggle != null)
            {
                SplitDropToggle.IsChecked = false;
            }
        }
    }
}
