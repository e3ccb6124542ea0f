/*
 * Stores, in environment settings, the version at which the classic trigger view was chosen, and
 * compares it at major.minor precision. A stored value equal to AcceptedSetting means the new view
 * was accepted and counts as already displayed.
 */
using Zaldaren.Windows.Forms;

namespace ElbeLia.Triggers.Internal {
	internal sealed class TriggerInterstitialSettings {
		private const int VersionFieldCount = 2;
		private readonly IEnvironmentSettings environmentSettings;
		private readonly System.Version currentVersion;
		private static readonly string AcceptedSetting = string.Empty;

		public TriggerInterstitialSettings(IEnvironmentSettings environmentSettings) {
			this.environmentSettings = environmentSettings;
			currentVersion = typeof(TriggerInterstitialSettings).Assembly.GetName().Version;
		}

		public void ClearLastDisplayedVersion() {
			environmentSettings.TriggersLastOptOutVersion = AcceptedSetting;
		}

		public void UpdateLastDisplayedVersion() {
			environmentSettings.TriggersLastOptOutVersion = currentVersion.ToString(VersionFieldCount);
		}

		public bool HasDisplayedThisVersion() {
			string lastChoiceString = environmentSettings.TriggersLastOptOutVersion;

			if (lastChoiceString.Equals(AcceptedSetting)) {
				return true;
			}

			System.Version versionDisplayed;
			// A stored "3.41" matches every 3.41.x build; a stored "3.40" does not, so the dialog
			// shows again. An unparsable value returns false.
			return System.Version.TryParse(lastChoiceString, out versionDisplayed) 
				&& versionDisplayed.ToString(VersionFieldCount).Equals(currentVersion.ToString(VersionFieldCount));
		}
	}
}
