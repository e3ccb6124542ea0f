using System.Collections.Generic;
using System.Linq;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai.AltText;
using Zaldaren.Design.Ai.AltText.Services;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Model;

namespace Zaldaren.Design.ErrorList.Issues;

/// <summary>
/// The bulk operation items that fix a code's issues with AI: a caption generation for each media
/// asset whose shape misses captions, an alt text generation for each shape that misses its alt
/// text. Codes that AI does not fix give none.
/// </summary>
public static class IssueCodeBulkOperationItems
{
    public static IList<IBulkOperationItem> GetBulkOperationItems(this IssueCode issueCode, IList<AccessibilityIssueViewModel> issues)
    {
        var container = ContainerFactoryBase.Container;
        switch (issueCode.AutoFixType())
        {
            case AccessibilityAutoFixType.Captions:
                var captionGeneratorManager = container.Resolve<IAiCaptionGeneratorManager>();
                return issues
                    .Select(issue => MediaAssetOf(issue.Shape))
                    .Where(asset => asset != null)
                    .Distinct()
                    .Select(asset => (IBulkOperationItem)new MediaAiCaptionBulkOperationItem(asset, captionGeneratorManager, AiCaptionGenerationSource.AccessibilityChecker))
                    .ToList();
            case AccessibilityAutoFixType.AltText:
                var altTextGenerationService = container.Resolve<IAiAltTextGenerationService>();
                var engagementWindowLauncher = container.Resolve<IEngagementWindowLauncher>();
                var altTextSuggestions = container.Resolve<IAiAltTextSuggestions>();
                return issues
                    .Select(issue => issue.Shape)
                    .OfType<IThumbnailFactory>()
                    .Distinct()
                    .Select(shape => (IBulkOperationItem)new AiAltTextShapeItem(shape, altTextGenerationService, engagementWindowLauncher, altTextSuggestions))
                    .ToList();
            default:
                return new List<IBulkOperationItem>();
        }
    }

    private static IMediaAsset MediaAssetOf(IShape shape) => shape switch
    {
        IClosedCaptionedVideo video => video.CaptionableMediaAsset?.Asset as IMediaAsset,
        IClosedCaptionedAudio audio => audio.CaptionableMediaAsset?.Asset as IMediaAsset,
        _ => null
    };
}
