/*
 * Snapshot of one scene for JSON prompt context. Id, name, display name, Story View index and
 * slide count are always copied. Per-slide models are built only when slide arguments are
 * supplied.
 */
using System.ComponentModel;
using System.Linq;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel;
using Zaldaren.Design;

namespace ElbeLia.AI.Chat.Context;

internal sealed class SceneContext
{
    /// <summary>
    /// Leaves every property at its default for code that fills them through the internal setters.
    /// </summary>
    internal SceneContext()
    {
    }

    public SceneContext(IScene scene, SlideBaseContextArgs slideBaseContextArgs)
    {
        Id = scene.UniqueKey;
        Name = scene.Name;
        DisplayName = scene.DisplayName;
        Index = scene.Index;
        // Taken from scene.Slides, so it is set even when no slide models are built below.
        SlideCount = scene.Slides.Count;
        
        // With null arguments Slides stays null while SlideCount still reports the scene's slide
        // count.
        if (slideBaseContextArgs != null)
        {
            Slides = scene.Slides
                .Select(slide => SlideModelFactory.Create<SlideModel>(slide, slideBaseContextArgs))
                .ToArray();
        }
    }

    [Description("The Id of the scene")]
    public string Id { get; internal set; }

    [Description(
        "The scene title without the Story View scene number prefix. Use Name (not displayName) when sorting scenes alphabetically.")]
    public string Name { get; internal set; }

    [Description(
        "The label shown in Story View: scene number plus Name (e.g. \"3 Introduction\").")]
    public string DisplayName { get; internal set; }

    [Description("Zero-based index of this scene in Story View order")]
    public int Index { get; internal set; }

    [Description("Number of root slides in this scene, not including slide layers")]
    public int SlideCount { get; internal set; }

    public SlideModel[] Slides { get; internal set; }
}
