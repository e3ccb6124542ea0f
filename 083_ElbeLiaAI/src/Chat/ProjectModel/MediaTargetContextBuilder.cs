using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// The media targets of a slide's context: the sound and video shapes its media triggers can name.
/// </summary>
internal static class MediaTargetContextBuilder
{
    internal static MediaTargetContextModel[] Build(ISlideBase slideBase) =>
        SlideContextHelper.EnumerateMediaTargets(slideBase)
            .Select(target => new MediaTargetContextModel
            {
                Id = target.Id,
                Name = target.Name,
                Kind = target.Kind,
                StartMode = target.StartMode,
            })
            .ToArray();
}
