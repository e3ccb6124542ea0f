/*
 * Backs the interstitial where the user picks the classic or the new trigger view. Pressing OK
 * commits the choice: it records or clears the opt-out version and sets the feature flag. It then
 * tracks an analytics event, broadcasts a change message and offers a restart when the helper
 * reports a pending change. The restart-required flags are fixed at construction from the
 * feature's current availability.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Interop;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Zaldaren.Wpf;
using Zaldaren;
using Action = System.Action;

namespace ElbeLia.Triggers.Internal.ViewModel {
	internal sealed class TriggerInterstitialViewModel : NotifyPropertyChangedSource {
		private bool useClassicView;
		private readonly Action promptAndRestartAction;
		private readonly IFeatureFlagService featureFlagService;
		private readonly TriggerInterstitialSettings triggerInterstitialSettings;
		private readonly IAnalytics analytics;

		public TriggerInterstitialViewModel(
			IFeatureFlagService featureFlagService,
			IApplicationRestarter applicationRestarter,
			IFeatureRestartPrompt featureRestartPrompt,
			TriggerInterstitialSettings triggerInterstitialSettings,
			IInProductContent inProductContent,
			IAnalytics analytics) {
			this.featureFlagService = featureFlagService;
			this.triggerInterstitialSettings = triggerInterstitialSettings;
			this.analytics = analytics;
			LearnMorePressed = new Command(() => inProductContent.OpenHelpLink(InProductContentId.TriggersWizard));
			OkButtonPressed = new Command(Commit);
			// Set through the property so listeners get a change notification.
			UseClassicView = false;
			IsRestartRequiredForNewView = !Features.TriggersV2.IsAvailable();
			IsRestartRequiredForClassicView = Features.TriggersV2.IsAvailable();
			// The restart happens only if the user agrees to the prompt.
			promptAndRestartAction = () => {
				if (featureRestartPrompt.PromptForRestart(null)) {
					applicationRestarter.Restart();
				}
			};
		}

		public bool UseClassicView {
			get => useClassicView;
			set {
				useClassicView = value;
				NotifyPropertyChanged(nameof(UseClassicView));
			}
		}

		public bool IsRestartRequiredForClassicView { get; }

		public bool IsRestartRequiredForNewView { get; }

		public ICommand OkButtonPressed { get; }

		public ICommand LearnMorePressed { get; }

		private void Commit() {
			if (UseClassicView) {
				// Choosing classic stores the current version, so the dialog stays hidden until
				// major.minor changes; choosing the new view clears it, which counts as displayed
				// for every version.
				triggerInterstitialSettings.UpdateLastDisplayedVersion();
				featureFlagService.SetEnabled(TriggerFeatureFlagHelper.TriggersFeatureFlag, false);
			} else {
				triggerInterstitialSettings.ClearLastDisplayedVersion();
				featureFlagService.SetEnabled(TriggerFeatureFlagHelper.TriggersFeatureFlag, true);
			}

			// The payload is true when the classic view was chosen.
			analytics.Track(
				"trigger-feature-changed",
				
				new Dictionary<string, object> {
					{"trigger-opt-out-interstitial", UseClassicView}
				}
			);

			ApplicationDispatcher.Messages.Dispatch(new TriggerFeatureMessages.TriggerFeatureChanged());

			// Runs after the flag has been set; if the user declines the prompt, no restart
			// happens.
			if(TriggerFeatureFlagHelper.WillChangeAtRestart()) {
				promptAndRestartAction.Invoke();
			}
		}
	}
}
