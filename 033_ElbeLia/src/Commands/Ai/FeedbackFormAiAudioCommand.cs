using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using AiAudioDialog = ElbeLia.AI.Audio.View.AiAudioDialog;
using ElbeLia.Engagement;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Ai;

/// <summary>
/// Base command for AI-generated audio triggered from a feedback form. Shows the AI audio dialog
/// configured for the given service type and returns the resulting audio asset.
/// </summary>
internal abstract class FeedbackFormAiAudioCommand : FeedbackFormAudioCommand
{
    /// <summary>
    /// Gets the AI audio service type to open the dialog with.
    /// </summary>
    public abstract AiAudioServiceType ServiceType { get; }

    /// <inheritdoc />
    protected override async Task<IAsset> GetReplacementAudioAsync()
    {
        // When the AI assistant feature is unavailable the engagement window is shown instead and
        // null is returned, so no dialog opens and no audio is replaced.
        if (!EngagementWindow.ShowWindowIfFeatureUnavailable(Zaldaren.Configuration.Subscriptions.SubscriptionFeatures.AiAssistant))
        {
            return null;
        }

        // ConfigureAwait(true) keeps the continuation on the UI thread, which the project asset
        // lookup below runs on.
        var result = await AiAudioDialog.ShowDialogAsync(MainForm.Handle, service: ServiceType, scriptText: null).ConfigureAwait(true);
        return ProjectProvider.Current.Assets.FindAsset(result.AssetGuid);
    }
}
