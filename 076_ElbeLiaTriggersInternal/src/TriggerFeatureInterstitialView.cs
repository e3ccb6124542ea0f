/*
 * Shows the trigger interstitial dialog unless the settings report that this version was already
 * handled. When it is needed, it builds the WPF window with a new view model from the factory and
 * shows a wait cursor. A one-shot timer of one second then disposes the cursor, makes the parent
 * the window's owner and shows the dialog modally. Elapsed is marshalled through the parent only
 * when the parent implements ISynchronizeInvoke.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElbeLia.Triggers.Internal.View;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms;
using Autofac;

namespace ElbeLia.Triggers.Internal {
	internal sealed class TriggerFeatureInterstitialView : ITriggerFeatureInterstitialView {
		private static readonly TimeSpan StorylinePaintingDelayInterval = TimeSpan.FromSeconds(1.0);
		private readonly TriggerInterstitialSettings version;
		private readonly Func<TriggerInterstitialViewModel> viewModelFactory;

		public TriggerFeatureInterstitialView(TriggerInterstitialSettings version, Func<TriggerInterstitialViewModel> viewModelFactory) {
			this.version = version;
			this.viewModelFactory = viewModelFactory;
		}

		public void ShowIfNeeded(IWin32Window parentWindow) {
			if (version.HasDisplayedThisVersion()) {
				return;
			}
			TriggerFeatureWindow dialog = new TriggerFeatureWindow() {
				DataContext = viewModelFactory()
			};
			var timer = new System.Timers.Timer(StorylinePaintingDelayInterval.TotalMilliseconds) {
				AutoReset = false,
				SynchronizingObject = parentWindow as ISynchronizeInvoke,
			};
			var cursor = new WaitCursor();
			timer.Elapsed += (sender, args) => {
				cursor.Dispose();
				// Sets the Win32 owner of the WPF window to the Windows Forms parent handle so the
				// dialog stays over it; the helper object itself is discarded.
				new System.Windows.Interop.WindowInteropHelper(dialog) { Owner = parentWindow.Handle };
				dialog.ShowDialog();
			};
			timer.Start();
		}
	}
}
