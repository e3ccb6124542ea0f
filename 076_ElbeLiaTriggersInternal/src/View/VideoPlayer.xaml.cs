/*
 * WPF control that hosts a CefSharp browser and loads VideoPath as its address. Loading needs both
 * an initialized browser and a non-empty path. Both the property-change callback and the
 * initialization event call LoadVideo, so the two can happen in either order. Context menus are
 * suppressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Wpf;
using Autofac;
using CefSharp;
using CefSharp.Wpf;

namespace ElbeLia.Triggers.Internal.View {
	/// <summary>
	///  Wraps a ChromeBrowserControl so the DependencyProperty is sent to the output
	/// </summary>
	public partial class VideoPlayer {
		public static readonly DependencyProperty VideoPathProperty = DependencyProperty.Register(
			"VideoPath",
			typeof(string),
			typeof(VideoPlayer),
			new PropertyMetadata(default(string), VideoPathChangedHandler));

		/// <summary>
		/// Static callback for VideoPath changes, routed to the owning instance.
		/// </summary>
		private static void VideoPathChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			(d as VideoPlayer)?.LoadVideo();
		}
		
		public string VideoPath {
			get => (string) GetValue(VideoPathProperty);
			set => SetValue(VideoPathProperty, value);
		}

		public VideoPlayer() {
			// Runs before InitializeComponent, so CEF is set up before the browser control is
			// created.
			Cef.Initialize(Logging.GetCefLogFilePath());
			InitializeComponent();
			CefBrowser.MenuHandler = new DisabledContextMenuHandler();
		}

		public void Dispose() {
			// The check skips disposal when the browser is already disposed, so repeated calls are
			// harmless.
			if (!CefBrowser.IsDisposed) {
				CefBrowser.Dispose();
			}
		}

		public IDisplayHandler DisplayHandler {
			set => CefBrowser.DisplayHandler = value;
			get => CefBrowser.DisplayHandler;
		}

		private void LoadVideo() {
			// A load before initialization is skipped; the initialization-changed handler calls
			// LoadVideo again later.
			if (!CefBrowser.IsBrowserInitialized) {
				return;
			}

			if (string.IsNullOrEmpty(VideoPath)) {
				return;
			}

			CefBrowser.Load(VideoPath);
		}

		private void CefBrowser_OnIsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e) {
			LoadVideo();
		}

		private sealed class DisabledContextMenuHandler : IContextMenuHandler {
			public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model) { }

			public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags) {
				// Returning true marks any menu command as handled.
				return true;
			}

			public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame) { }

			public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback) {
				// The pending menu is cancelled and the call returns true, so no context menu
				// appears.
				callback.Cancel();
				return true;
			}
		}
	}
}
