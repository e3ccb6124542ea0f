/*
 * Banner whose text always comes from resources and whose visibility follows whether the trigger
 * feature flag will change at the next restart.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace ElbeLia.Triggers.Internal.View {
	public sealed class NotificationBanner : Zaldaren.Design.Triggers.UI.NotificationBanner {
		public override string Text {
			get => Properties.Resources.RestartStorylineToUseTheClassicTriggerWorkflow;
			// Assignments are ignored, so the resource text cannot be overwritten.
			set { }
		}

		public override void UpdateNotifications() {
			Visible = TriggerFeatureFlagHelper.WillChangeAtRestart();
		}
	}
}
