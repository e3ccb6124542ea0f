/*
 * Code-behind for the interstitial window. It installs a CefSharp display handler on the video
 * player. When the page enters fullscreen, the handler saves the window's bounds, background and
 * player size. It then moves the player into the full-screen host, hides the content panel, dims
 * the background and stretches the window over the main form. Leaving fullscreen restores those
 * saved values and moves the player back to its panel. The restore uses the state saved on entry,
 * so an exit is only meaningful after an enter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CefSharp;
using System.Reactive.Linq;
using System.Windows.Media;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf.View;
using Zaldaren.Threading;

namespace ElbeLia.Triggers.Internal.View {
	public partial class TriggerFeatureWindow {
		public TriggerFeatureWindow() {
			InitializeComponent();
			// Replaces the browser's display handler so fullscreen requests from the video page
			// reshape this window.
			LearnMoreVideoPlayer.DisplayHandler = new StorylineWindowFullScreenDisplayHandler(this);
		}

		private sealed class StorylineWindowFullScreenDisplayHandler : IDisplayHandler {
			/// <summary>
			/// Black at 25% opacity, used as the window background while fullscreen.
			/// </summary>
			private readonly SolidColorBrush fullScreenBackgroundBrush = new SolidColorBrush(Colors.Black) {Opacity = 0.25};
			private readonly TriggerFeatureWindow triggerFeatureWindow;
			/// <summary>
			/// These three fields are captured on entering fullscreen and read back on leaving it.
			/// </summary>
			private Rectangle restoreRectangle;
			private Size videoRestoreRectangle;
			private System.Windows.Media.Brush restoreWindowBackgroundColor;

			public StorylineWindowFullScreenDisplayHandler(TriggerFeatureWindow triggerFeatureWindow) {
				this.triggerFeatureWindow = triggerFeatureWindow;
			}

			public void OnAddressChanged(IWebBrowser chromiumWebBrowser, AddressChangedEventArgs addressChangedArgs) { }

			/// <summary>
			/// Returning true marks auto-resize as handled, so CEF applies no default resizing.
			/// </summary>
			public bool OnAutoResize(IWebBrowser chromiumWebBrowser, IBrowser browser, global::CefSharp.Structs.Size newSize) {
				return true;
			}

			public void OnTitleChanged(IWebBrowser chromiumWebBrowser, TitleChangedEventArgs titleChangedArgs) { }

			public void OnFaviconUrlChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IList<string> urls) { }

			public void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, Boolean fullscreen) {
				// The CEF callback may arrive off the WPF thread, so all window changes are
				// marshalled through the window's Dispatcher.
				triggerFeatureWindow.Dispatcher?.Invoke(
					() => {
						if (fullscreen) {
							// The current bounds and sizes are captured before anything is
							// changed, because the restore branch depends on them.
							restoreRectangle = FindMainWindowRect();
							videoRestoreRectangle = new Size((int) triggerFeatureWindow.LearnMoreVideoPlayer.ActualWidth, (int) triggerFeatureWindow.LearnMoreVideoPlayer.ActualHeight);
							// The brush is cloned so the restore uses a separate instance of the
							// original background.
							restoreWindowBackgroundColor = triggerFeatureWindow.Background.Clone();
							// Dispatcher processing is suspended during the batch of changes so
							// layout and rendering do not run on half-applied states.
							using (triggerFeatureWindow.Dispatcher.DisableProcessing()) {
								// Manual sizing is needed; otherwise SizeToContent would override
								// the explicit Width and Height set below.
								triggerFeatureWindow.SizeToContent = System.Windows.SizeToContent.Manual;
								triggerFeatureWindow.Background = fullScreenBackgroundBrush;
								RemoveFromParent(triggerFeatureWindow.LearnMoreVideoPlayer, triggerFeatureWindow.FullScreenTarget);
								triggerFeatureWindow.ContentPanel.Visibility = System.Windows.Visibility.Collapsed;
								// The target area is the main application form's screen location
								// and size, not this window's.
								var rect = new System.Drawing.Rectangle(MainFormBase.Current.Location, MainFormBase.Current.Size);
								SetVideoPlayerFullScreen(rect);
								SetWindowSize(rect);
							}
						} else {
							using (triggerFeatureWindow.Dispatcher.DisableProcessing()) {
								triggerFeatureWindow.Background = restoreWindowBackgroundColor;
								// The player gets explicit sizes from the captured ActualWidth and
								// ActualHeight rather than returning to automatic sizing.
								triggerFeatureWindow.LearnMoreVideoPlayer.Width = videoRestoreRectangle.Width;
								triggerFeatureWindow.LearnMoreVideoPlayer.Height = videoRestoreRectangle.Height;
								RemoveFromParent(triggerFeatureWindow.LearnMoreVideoPlayer, triggerFeatureWindow.PanelTarget);
								triggerFeatureWindow.ContentPanel.Visibility = System.Windows.Visibility.Visible;
								SetWindowSize(restoreRectangle);
							}
						}
					});
			}

			/// <summary>
			/// Returning true marks tooltip changes as handled, so CEF shows no tooltip itself.
			/// </summary>
			public bool OnTooltipChanged(IWebBrowser chromiumWebBrowser, ref string text) {
				return true;
			}

			public void OnStatusMessage(IWebBrowser chromiumWebBrowser, StatusMessageEventArgs statusMessageArgs) { }

			/// <summary>
			/// Returning true marks console messages as handled, so CEF does not output them
			/// itself.
			/// </summary>
			public bool OnConsoleMessage(IWebBrowser chromiumWebBrowser, ConsoleMessageEventArgs consoleMessageArgs) {
				return true;
			}

			private void SetWindowSize(System.Drawing.Rectangle rect) {
				triggerFeatureWindow.Top = rect.Top;
				triggerFeatureWindow.Left = rect.Left;
				triggerFeatureWindow.Width = rect.Width;
				triggerFeatureWindow.Height = rect.Height;
			}

			private Rectangle FindMainWindowRect() {
				// Captures this window's own position and size, truncated to integers.
				return new Rectangle((int) triggerFeatureWindow.Left, (int) triggerFeatureWindow.Top, (int) triggerFeatureWindow.Width, (int) triggerFeatureWindow.Height);
			}

			private void SetVideoPlayerFullScreen(Rectangle windowRectangle) {
				Rectangle rectangle = windowRectangle;
				// The area shrinks by 30 on each side; for example, 1920x1080 becomes 1860x1020,
				// offset by 30. A 16:9 rectangle is then fitted to that area, and only its size is
				// applied to the player.
				rectangle.Inflate(-30, -30);
				rectangle = new Rectangle(Point.Empty, new Size(16, 9)).ScaleToFit(rectangle);
				triggerFeatureWindow.LearnMoreVideoPlayer.Width = rectangle.Width;
				triggerFeatureWindow.LearnMoreVideoPlayer.Height = rectangle.Height;
			}

			/// <summary>
			/// A WPF element can have only one parent, so the Child of the nearest Decorator
			/// ancestor is cleared before the video player is placed into the target.
			/// </summary>
			private void RemoveFromParent(System.Windows.DependencyObject element, System.Windows.Controls.Decorator target) {
				element.FindParent<System.Windows.Controls.Decorator>().Child = null;
				target.Child = triggerFeatureWindow.LearnMoreVideoPlayer;
			}
		}
	}
}
