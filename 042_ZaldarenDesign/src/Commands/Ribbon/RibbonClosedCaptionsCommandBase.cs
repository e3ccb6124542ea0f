using Zaldaren.Configuration;
using Zaldaren.Design.Ai.Captions;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// The base of the ribbon's closed-caption commands over one kind of captioned media (audio or
/// video): the media selected, its captions, and whether they may be changed now.
/// </summary>
public abstract class RibbonClosedCaptionsCommandBase<T> : BaseCommand where T : IClosedCaptionedMedia<T>
{
    protected RibbonClosedCaptionsCommandBase()
    {
        Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged;
    }

    /// <summary>
    /// The one shape selected when it is such media; otherwise none.
    /// </summary>
    protected T Media
    {
        get
        {
            var shapes = UI.Ribbon.FormatterContext.Shapes;
            return shapes.Count == 1 && shapes[0] is T media ? media : default;
        }
    }

    protected bool SupportsClosedCaptions => Media is { } media && media.SupportsImportedClosedCaptions;

    /// <summary>
    /// The captions of the selected media; setting it with no media selected does nothing.
    /// </summary>
    protected IAsset ClosedCaptionsAsset
    {
        get => Media is { } media ? media.ClosedCaptionsAsset : null;
        set
        {
            if (Media is { } media)
            {
                media.ClosedCaptionsAsset = value;
            }
        }
    }

    /// <summary>
    /// False while the AI assistant generates captions for the selected media; without the AI
    /// subscription nothing is generated.
    /// </summary>
    protected bool IsNotGenerating
    {
        get
        {
            if (!Features.AiAssistantSubscription.IsAvailable() ||
                Media is not { } media ||
                media.CaptionableMediaAsset?.Asset is not IMediaAsset mediaAsset)
            {
                return true;
            }

            var manager = Autofac.ResolutionExtensions.ResolveOptional<IAiCaptionGeneratorManager>(ContainerFactoryBase.Container);
            return manager?.GetStatus(mediaAsset) != AiCaptionGenerationStatus.Generating;
        }
    }

    /// <summary>
    /// Captions can be changed in the primary language, in a project of one language, or in a
    /// display language for which the media has its own variant.
    /// </summary>
    protected bool CanModifyClosedCaptionsForDisplayLanguage
    {
        get
        {
            if (Project is not { IsMultiLanguageProject: true } project || project.Languages.IsDisplayingPrimaryLanguage())
            {
                return true;
            }

            return Media is { } media &&
                   media.CaptionableMediaAsset?.Asset is IMediaAsset mediaAsset &&
                   mediaAsset.Variants.HasVariantForLanguage(project.Languages.DisplayLanguage);
        }
    }
}
