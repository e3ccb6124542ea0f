using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Provides access to AI Assistant functions from a chunk (secondary) ribbon tab.
    /// </summary>
    public class RibbonChunkAiCommand : SubscriptionFeatureCommand
    {
        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Text => "AI Assistant";

        /// <summary>
        /// Gets the tooltip title used for ribbon chunk tab AI tools.
        /// </summary>
        public override string ToolTipTitle => string.Empty;

        /// <summary>
        /// Gets the subscription feature metadata for this command.
        /// </summary>
        public override ISubscriptionFeature SubscriptionFeature => SubscriptionFeatures.AiAssistant;

        /// <summary>
        /// Gets the in-product content identifier shown when this command requires subscription access.
        /// </summary>
        public override InProductContentId? IpcId => InProductContentId.RibbonAiAssistantSubscription;

        /// <summary>
        /// Creates a new RibbonChunkAiCommand instance.
        /// </summary>
        public RibbonChunkAiCommand()
        {
            // The chunk is a container: execution does nothing, and only its visibility changes.
            Image = StockResources.GetSharedImage(StockImages.RibbonChunkAiGroup16x16);
        }

        /// <summary>
        /// Visibility depends only on the AI Assistant subscription. OnUpdate deliberately adds
        /// nothing, so that this stays the only rule.
        /// </summary>
        protected override void UpdateSubscriptionFeatureStatus()
        {
            Visible = ((IFeature)Features.AiAssistantSubscription).IsAvailable();
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            // No additional update logic is required for this ribbon chunk wrapper.
        }
    }
}
