/*
 * Code-behind for the survey dialog: it plays a sound once content renders, tells the view model
 * to skip the survey on closing unless it was submitted, and drives the View Projects and Share
 * buttons. Each button either calls the view model directly or opens a context menu from the
 * window resources. While a menu is open its button's Click handler is detached, and the menu's
 * Closed handler reattaches it under the same view-model condition. ShowDialog(IntPtr) sets a
 * native owner window before showing modally. A dispatcher timer hides the copy-link tooltip a few
 * seconds after it opens.
 */
using System.Media;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.Design.Localization.ViewModel;
using Zaldaren.IO;
using Zaldaren.Media;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Wpf;
using Autofac;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Media;
using Zaldaren.Design.Publish.Actions;
using System.Linq;
using Zaldaren.Wpf.Icons;

namespace Zaldaren.Design.Localization.View
{
    public partial class LocalizationCsatSurveyModalWindow
    {
        /// <summary>
        /// Milliseconds the copy-link tooltip stays open before the timer hides it.
        /// </summary>
        private const int SharedTooltipTimerInterval = 5000;
        /// <summary>
        /// Win32 SetWindowLongPtr index that sets the window's owner.
        /// </summary>
        private const int GWLP_HWNDPARENT = -8;

        private readonly System.Windows.Threading.DispatcherTimer hideSharedTooltipTimer;
        private LocalizationCsatSurveyViewModel dataContext;
        private IntPtr parentHwnd;

        /// <summary>
        /// Cached after the first successful cast; until DataContext is a
        /// LocalizationCsatSurveyViewModel the cast is retried on each access, and once cached a
        /// later DataContext change is not picked up.
        /// </summary>
        private LocalizationCsatSurveyViewModel ViewModel =>
            dataContext ??= DataContext as LocalizationCsatSurveyViewModel;

        public LocalizationCsatSurveyModalWindow()
        {
            InitializeComponent();
            // Created stopped; only the copy-link branch of ShareButton_Click starts it.
            hideSharedTooltipTimer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = System.TimeSpan.FromMilliseconds(SharedTooltipTimerInterval)
            };
            hideSharedTooltipTimer.Tick += hideSharedTooltipTimer_Tick;
        }

        private void hideSharedTooltipTimer_Tick(object sender, System.EventArgs e)
        {
            ShareToolTip.IsOpen = false;
            // Stopping makes the timer act once per start instead of firing every 5000 ms.
            hideSharedTooltipTimer.Stop();
        }

        private void ShareButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The users mouse has left to share button (not to the copy link menu tooltip) so hide it.
            hideSharedTooltipTimer.Stop();
            ShareToolTip.IsOpen = false;
        }

        protected override void OnContentRendered(System.EventArgs e)
        {
            base.OnContentRendered(e);
            SystemSounds.Asterisk.Play();
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Runs whenever closing begins; ViewModel is used without a null check, so DataContext
            // must be the survey view model by then.
            ViewModel.SkipSurveyIfNotSubmitted();
        }

        private void ViewProjectsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // If Ctrl is held open the project folder... helpful for Zaldaren dev and support
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                var identification = ContainerFactoryBase.Container.Resolve<IIdentification>();
                // Only an identification reporting IsInternal opens the folder; otherwise a
                // Ctrl-click falls through to the normal behaviour below.
                if (identification?.IsInternal == true)
                {
                    FileHelper.TryOpenFolderInExplorerWindow(ViewModel.PublishArgs.OutputFolder);
                    return;
                }
            }

            if (ViewModel.IsMultiLanguage)
            {
                // Focus the drop-down button and display the drop-down
                if (FindResource("viewContextMenu") is ContextMenu contextMenu)
                {
                    contextMenu.PlacementTarget = sender as UIElement;
                    contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                    contextMenu.IsOpen = true;
                    // Detached while the menu is open; ViewContextMenu_OnClosed adds it back, so
                    // the handler is never attached twice.
                    ViewProjectsButton.Click -= ViewProjectsButton_Click;
                }
            }
            else
            {
                ViewModel.View();
            }

            // Marks the routed Click handled so it does not bubble to parent elements.
            e.Handled = true;
        }

        /// <summary>
        /// Allows window to be modal to another window
        /// </summary>
        private IntPtr ParentHwnd
        {
            set
            {
                // Setting the same handle again does nothing, so the interop work runs once per
                // distinct owner.
                if (parentHwnd != value)
                {
                    parentHwnd = value;
                    // Lets this WPF window receive keyboard input when shown from a Windows Forms
                    // message loop.
                    ElementHost.EnableModelessKeyboardInterop(this);
                    var interopHelper = new WindowInteropHelper(this);
                    // Creates the native handle before the window is shown, so the owner can be
                    // set first.
                    interopHelper.EnsureHandle();
                    user32.SetWindowLongPtr(interopHelper.Handle, GWLP_HWNDPARENT, parentHwnd);
                }
            }
        }

        public void ShowDialog(IntPtr parentHwnd)
        {
            // The owner must be set before ShowDialog, which blocks until the window closes.
            ParentHwnd = parentHwnd;
            ShowDialog();
        }

        /// <summary>
        /// When closed we need to reinstate the click handler
        /// </summary>
        private void ViewContextMenu_OnClosed(object sender, RoutedEventArgs e)
        {
            if (ViewModel.IsMultiLanguage)
            {
                // Same condition as the detach in ViewProjectsButton_Click, keeping attach and
                // detach paired.
                ViewProjectsButton.Click += ViewProjectsButton_Click;
            }
        }

        /// <summary>
        /// When closed we need to reinstate the click handler
        /// </summary>
        private void ShareContextMenu_OnClosed(object sender, RoutedEventArgs e)
        {
            if (ViewModel.ShowShareDropDown)
            {
                ShareButton.Click += ShareButton_Click;
            }
        }

        private void ShareButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.ShowShareDropDown)
            {
                // We populate the share context menu lazily on demand
                if (FindResource("shareContextMenu") is ContextMenu menu)
                {
                    // Items are added only while the menu is empty, so later clicks reuse the
                    // entries built on the first open.
                    if (menu.Items.Count == 0)
                    {
                        // Populate the menu
                        foreach (var shareOption in ViewModel.ShareActions.OfType<ISharePublishAction>())
                        {
                            Icon icon = new()
                            {
                                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0)),
                                Type = shareOption.IconType
                            };

                            // Each item's command calls Share with its own action, because the
                            // foreach variable is captured fresh per iteration.
                            menu.Items.Add(
                                new MenuItem
                                {
                                    Header = shareOption.Name,
                                    Icon = icon,
                                    Command = new Command(() => { ViewModel.Share(shareOption); })
                                });
                        }
                    }

                    // Focus the drop-down button and display the drop-down
                    menu.PlacementTarget = sender as UIElement;
                    menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                    menu.IsOpen = true;

                    // Detached while the menu is open; ShareContextMenu_OnClosed reattaches it.
                    ShareButton.Click -= ShareButton_Click;
                }
            }
            else
            {
                // With no drop-down the single share path copies the link, shows the view model's
                // tooltip text and starts the hide timer.
                ViewModel.CopyLink();
                ShareToolTip.Content = ViewModel.ShareTooltip;
                ShareToolTip.IsOpen = true;
                hideSharedTooltipTimer.Start();
            }

            e.Handled = true;
        }

        private void RatingChecked(object sender, System.Windows.RoutedEventArgs routedEventArgs)
        {
            // Only a RadioButton that is now checked scrolls; unchecked events and other senders
            // are ignored.
            if (sender is RadioButton { IsChecked: true })
            {
                ScrollViewer.ScrollToEnd();
            }
        }

        private void OtherRatingVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When showing "Other" textbox scroll to the end to display all of it.
            if (OtherBorder.Visibility == Visibility.Visible)
            {
                ScrollViewer.ScrollToEnd();
            }
        }
    }
}
