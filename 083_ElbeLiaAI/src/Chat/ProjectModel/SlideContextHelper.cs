using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// The slides and objects around a slide that its triggers may name: its root slide and the layers of
/// that slide.
/// </summary>
internal static class SlideContextHelper
{
    /// <summary>
    /// The base slide of a layer; a slide, master or layout is its own root.
    /// </summary>
    public static ISlideBase GetRootSlide(ISlideBase slideBase) => (ISlideBase?)slideBase.RootSlide ?? slideBase;

    /// <summary>
    /// The slide whose triggers hold <paramref name="trigger"/>: the slide itself or the slide of the object that holds it.
    /// </summary>
    public static ISlideBase? GetTriggerHostSlide(ITriggerBase trigger) => trigger?.ITrigger switch
    {
        ISlideBase slideBase => slideBase,
        IShape shape => shape.Slide,
        _ => null
    };

    /// <summary>
    /// The root slide, then each of its layers (a layer's triggers may name the base slide's and the other layers' objects).
    /// </summary>
    public static IEnumerable<ISlideBase> EnumerateConditionScopeSlideBases(ISlideBase slideBase)
    {
        var root = GetRootSlide(slideBase);
        yield return root;
        if (root is ISlide { HasSubSlides: true } slide)
        {
            foreach (ISubSlide layer in slide.SubSlides)
            {
                yield return layer;
            }
        }
    }

    public static IEnumerable<IShape> EnumerateConditionScopeShapes(ISlideBase slideBase) =>
        EnumerateConditionScopeSlideBases(slideBase).SelectMany(ProjectModelHelper.GetShapes);

    /// <summary>
    /// An interaction (a question) that a submit trigger can submit.
    /// </summary>
    public static bool IsSubmitInteractionTarget(IShape shape) => shape is IInteraction;

    /// <summary>
    /// A sound or video shape that playMedia, pauseMedia and stopMedia can name: its id, guid, the
    /// action sub type that picks the sound or video field, and how it starts.
    /// </summary>
    public readonly record struct MediaTargetInfo(string Id, Guid Guid, string Name, MediaTargetKind Kind, ActionSubType SubType, string? StartMode);

    /// <summary>
    /// The sound and video shapes of the slide and of its groups, in slide order.
    /// </summary>
    public static IEnumerable<MediaTargetInfo> EnumerateMediaTargets(ISlideBase slideBase) =>
        ProjectModelHelper.GetShapes(slideBase).Select(shape => shape switch
        {
            IVideoShape video => new MediaTargetInfo(video.UniqueKey, video.Guid, video.DisplayName, MediaTargetKind.Video, ActionSubType.MediaVideo, video.Play.ToString()),
            ISound sound => new MediaTargetInfo(sound.UniqueKey, sound.Guid, sound.DisplayName, MediaTargetKind.Audio, ActionSubType.MediaSound, sound.AdvanceMode.ToString()),
            _ => default
        }).Where(target => target.Id != null);
}
