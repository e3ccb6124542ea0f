using System.Drawing;
using Microsoft.VisualStudio.Threading;
using Zaldaren.ClosedCaptions;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai.Captions;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// The base of the commands that have the AI assistant generate captions for the selected audio or
/// video (the derived commands say which kind through MediaType, and give their label, tooltip,
/// images and the place generation was started from). Shown only with the AI assistant
/// subscription; disabled while the media's captions are being generated. Written from its derived
/// commands and from the 360 media editor's generate command, which works the same way.
/// </summary>
public abstract class RibbonGenerateAiCaptionsCommand<T> : RibbonClosedCaptionsCommandBase<T> where T : IClosedCaptionedMedia<T>
{
    private string text;
    private string toolTip;

    protected abstract MediaType MediaType { get; }

    /// <summary>The label while nothing is being generated.</summary>
    protected abstract string NonGeneratingText { get; }

    /// <summary>The tooltip when the last generation failed without a reason of its own.</summary>
    protected abstract string ErrorToolTip { get; }

    protected abstract Image NonErrorImage { get; }

    protected abstract Image ErrorImage { get; }

    /// <summary>Where generation was started from, as the manager records it.</summary>
    protected abstract AiCaptionGenerationSource AiCaptionGenerationSource { get; }

    public override string Text => text ?? NonGeneratingText;

    public override string ToolTipTitle => toolTip ?? Properties.Resources.GenerateCaptionsToolTip;

    protected RibbonGenerateAiCaptionsCommand()
    {
        Image = NonErrorImage;
    }

    private IMediaAsset MediaAsset => Media is { } media ? media.CaptionableMediaAsset?.Asset as IMediaAsset : null;

    private static IAiCaptionGeneratorManager Manager =>
        Autofac.ResolutionExtensions.ResolveOptional<IAiCaptionGeneratorManager>(ContainerFactoryBase.Container);

    protected override void OnExecute(params object[] values)
    {
        // The subscription is checked again at run time because it may lapse after the last update.
        if (Features.AiAssistantSubscription.IsAvailable() && MediaAsset is { } mediaAsset && Manager is { } manager)
        {
            manager.StartGeneratingAsync(mediaAsset, AiCaptionGenerationSource).Forget();
        }
    }

    protected override void OnUpdate()
    {
        if (!Features.AiAssistantSubscription.IsAvailable())
        {
            Visible = false;
            return;
        }

        var mediaAsset = MediaAsset;
        var manager = mediaAsset is null ? null : Manager;
        var status = manager?.GetStatus(mediaAsset);
        var failed = status == AiCaptionGenerationStatus.Error;
        var generating = status == AiCaptionGenerationStatus.Generating;
        var reason = failed ? manager.GetFailureReason(mediaAsset) : null;

        Visible = Media != null && Media is not Design.Shapes.IMarkerShape;
        Enabled = !generating && mediaAsset != null && CanModifyClosedCaptionsForDisplayLanguage;
        Image = failed ? ErrorImage : NonErrorImage;
        text = generating ? Properties.Resources.CaptionsGenerating : NonGeneratingText;
        toolTip = failed
            ? string.IsNullOrEmpty(reason) ? ErrorToolTip : reason
            : Properties.Resources.GenerateCaptionsToolTip;
    }
}
