/*
 * Context-menu version of AI caption generation. The abstract generic base supplies the Generate
 * label, the error tooltip and the normal and red 48x48 images. It also marks the invocation
 * source as the context menu. The audio subclass only selects MediaType.Audio.
 */
using Zaldaren.Design.Ai.Captions;
using Zaldaren.ClosedCaptions;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonContextMenuGenerateAudioAiCaptionsCommand : RibbonContextMenuGenerateAiCaptionsCommand<IClosedCaptionedAudio>
{
    protected override MediaType MediaType => MediaType.Audio;
}

public abstract class RibbonContextMenuGenerateAiCaptionsCommand<T> : RibbonGenerateAiCaptionsCommand<T> where T : IClosedCaptionedMedia<T>
{
    protected override string NonGeneratingText => Properties.Resources.Generate;
        
    protected override string ErrorToolTip => Properties.Resources.GenerateCaptionsToolTip;

    /// <summary>
    /// NonErrorImage and ErrorImage are the two images the base generation command chooses between.
    /// The red one is the error variant.
    /// </summary>
    protected override System.Drawing.Image NonErrorImage => StockResources.GetSharedImage(StockImages.Caption_Add_Generate_48x48);

    protected override System.Drawing.Image ErrorImage => StockResources.GetSharedImage(StockImages.Caption_Add_Generate_Red_48x48);

    /// <summary>
    /// Tells the base generation command that it was started from the context menu.
    /// </summary>
    protected override AiCaptionGenerationSource AiCaptionGenerationSource => AiCaptionGenerationSource.ContextMenu;
}
