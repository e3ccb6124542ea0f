/*
 * Opens the languages user-research help link when executed. Its visibility comes only from the
 * localization subscription check, because OnUpdate does nothing.
 */
using Zaldaren;
using Zaldaren.Design.Commands;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Resources;

namespace ElbeLia.Commands.Localization;

/// <summary>
/// Command that opens the user-research help link for languages, shown only to localization users
/// who have access to the feature.
/// </summary>
public class RibbonLocalizationUserResearch : SubscriptionFeatureCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.LocalizationUserResearch;
    public override string ToolTipTitle => string.Empty;

    public RibbonLocalizationUserResearch()
    {
        this.Image = StockResources.GetSharedImage(StockImages.UserResearch);
    }

    protected override void OnExecute(params object[] values)
    {
        InProductContent.OpenHelpLink(InProductContentId.Languages_ParticipateInUserResearch);
    }

    protected override void OnUpdate()
    {

    }

    /// <summary>
    /// Visible only when the localization feature is available and the subscription status is
    /// anything but NoAccess.
    /// </summary>
    protected override void UpdateSubscriptionFeatureStatus()
    {
        this.Visible = Features.Localization.IsAvailable() && 
                       SubscriptionFeatures.Localization.Status != SubscriptionFeatureStatus.NoAccess;
    }

    /// <summary>
    /// The same localization subscription feature whose status UpdateSubscriptionFeatureStatus
    /// checks.
    /// </summary>
    public override ISubscriptionFeature SubscriptionFeature => SubscriptionFeatures.Localization;
}
