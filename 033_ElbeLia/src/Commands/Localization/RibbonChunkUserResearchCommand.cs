/*
 * A command with empty text and tooltip and no action. Its only behaviour is its visibility, which
 * is tied to the Localization subscription feature.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Commands;

namespace ElbeLia.Commands.Localization;

public class RibbonChunkUserResearchCommand : SubscriptionFeatureCommand
{
    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
    }

    public override ISubscriptionFeature SubscriptionFeature => SubscriptionFeatures.Localization;

    protected override void UpdateSubscriptionFeatureStatus()
    {
        // Shown only when the localization feature is available and the subscription status is
        // anything other than NoAccess.
        Visible = Features.Localization.IsAvailable() && SubscriptionFeatures.Localization.Status != SubscriptionFeatureStatus.NoAccess;
    }
}
