/*
 * Starts AI caption generation for the current media asset and reflects the generation state on
 * the ribbon. The constructor subscribes to ClosedCaptionsChanged messages so that each one
 * triggers Update. OnUpdate then recomputes the image, enabled state, label and tooltip from the
 * manager's status and failure reason. The manager is resolved lazily from the container, and only
 * while the AI subscription is available. Dispose ends the message subscription.
 */
using static Zaldaren.Design.AssetMessages;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Resources;
using Autofac;
using System;
using System.Threading.Tasks;
using Zaldaren.Design;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public class RibbonThreeSixtyDegreeMediaGenerateAiCaptions : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    /// <summary>
    /// Kept so Dispose can end the ClosedCaptionsChanged subscription.
    /// </summary>
    private readonly IDisposable? aiGeneratorSubscription;
    private IAiCaptionGeneratorManager? aiCaptionGeneratorManager;
    /// <summary>
    /// The text and toolTip fields are filled in only by OnUpdate when the subscription is
    /// available, so Text and ToolTipTitle return null until that has happened.
    /// </summary>
    private string? text;
    private string? toolTip;

    public override string Text => text!;
    
    public override string ToolTipTitle => toolTip!;

    public RibbonThreeSixtyDegreeMediaGenerateAiCaptions()
    {
        aiGeneratorSubscription = Zaldaren.ApplicationDispatcher.Messages.ObserveOnCurrent<ClosedCaptionsChanged>().Subscribe(_ => Update());
    }

    /// <summary>
    /// The ??= operator caches the first non-null manager. While the subscription is unavailable
    /// the field stays null, so the check runs again on every access.
    /// </summary>
    private IAiCaptionGeneratorManager? AiCaptionGeneratorManager => aiCaptionGeneratorManager ??= Features.AiAssistantSubscription.IsAvailable()
        ? ContainerFactoryBase.Container.Resolve<IAiCaptionGeneratorManager>()
        : null;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Both checks must pass before generation starts for the current media asset.
        if (Features.AiAssistantSubscription.IsAvailable() && AiCaptionGeneratorManager != null)
        {
            await AiCaptionGeneratorManager.StartGeneratingAsync(
                MediaAsset!, 
                AiCaptionGenerationSource.ThreeSixtyDegreeRibbon)
                .ConfigureAwait(true);
        }
    }

    protected override void OnUpdate()
    {
        if (Features.AiAssistantSubscription.IsAvailable())
        {
            Visible = true;
            // When no manager exists, status is null, so failed and generating are both false and
            // the default image, label and tooltip are used.
            var status = AiCaptionGeneratorManager?.GetStatus(MediaAsset!);
            var failed = status == AiCaptionGenerationStatus.Error;
            var generating = status == AiCaptionGenerationStatus.Generating;
            var reason = AiCaptionGeneratorManager?.GetFailureReason(MediaAsset!);

            Image = Zaldaren.Resources.StockResources.GetSharedImage(failed
                ? StockImages.AiCaptionFailed
                : StockImages.AiCaptions);

            // Disabled while generating, when there is no media asset, or while the media is
            // showing.
            Enabled = !generating && MediaAsset != null && !Zaldaren.Design.ThreeSixtyDegreeMedia.CommandConditions.IsMediaShowing;
            text = generating 
                ? $"**{Zaldaren.Design.Properties.Resources.CaptionsGenerating}**" 
                : Zaldaren.Design.Properties.Resources.GenerateCaptions;

            // On failure, the tooltip shows the manager's reason. An empty or null reason falls
            // back to the generic error description.
            toolTip = failed 
                ? string.IsNullOrEmpty(reason)
                    ? Zaldaren.Design.Properties.Resources.AiCaptionsErrorDescription
                    : reason
                : Zaldaren.Design.Properties.Resources.GenerateCaptionsToolTip;

            NotifyShapeSelectionChanged();
        }
        else
        {
            // Only visibility is changed here; the image, label and tooltip keep their last
            // values.
            Visible = false;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The subscription is disposed before base disposal, so no ClosedCaptionsChanged
            // message triggers Update afterwards.
            aiGeneratorSubscription?.Dispose();
        }

        base.Dispose(disposing);
    }
}
