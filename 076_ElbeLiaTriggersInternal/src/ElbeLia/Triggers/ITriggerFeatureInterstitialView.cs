/*
 * Contract for conditionally showing a modal interstitial dialog owned by a given Windows Forms
 * parent window.
 */
using System.Windows.Forms;

namespace ElbeLia.Triggers {
	public interface ITriggerFeatureInterstitialView {
		void ShowIfNeeded(IWin32Window parentWindow);
	}
}
