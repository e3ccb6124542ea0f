/*
 * Derives a grouping location from a slide-like object. TryBuild resolves the owning slide and
 * treats a sub-slide input as a layer. For a layout it delegates to TryBuildMasterLocation, which
 * uses the master slide in the scene fields; otherwise it builds a scene-based location. Names use
 * the given language when supplied and the default display name otherwise. Any step that cannot be
 * resolved returns null instead of a partial location.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Translation;

namespace ElbeLia.AI.Chat.Tools.References;

/// <summary>
/// Builds <see cref="ProjectReferenceLocation"/> from a resolved <see cref="ISlideBase"/> and its
/// containing scene (slides) or master slide (master slides / master layouts).
/// </summary>
internal static class ProjectReferenceLocationBuilder
{
    public static ProjectReferenceLocation? TryBuild(
        ISlideBase? slideBase,
        ILanguage? language = null)
    {
        if (slideBase == null)
        {
            return null;
        }

        // RootSlide is tried first. If it is null, the input is used when it is itself a slide, or
        // else a sub-slide's parent Slide.
        var slide = slideBase.RootSlide
            ?? slideBase as ISlide
            ?? (slideBase as ISubSlide)?.Slide;
        if (slide == null)
        {
            return null;
        }

        // Only a sub-slide input counts as a layer. A plain slide leaves layer null, which gives
        // LayerId Guid.Empty and LayerSortIndex 0.
        var layer = slideBase as ISubSlide;

        // Layout slides take the master path and never read Scene.
        if (slide is IBaseLayout baseLayout)
        {
            return TryBuildMasterLocation(baseLayout, layer, language);
        }

        var scene = slide.Scene;
        // A slide without a scene has no grouping position, so no location is built.
        if (scene == null)
        {
            return null;
        }

        return new ProjectReferenceLocation
        {
            GroupKind = ProjectReferenceGroupKind.Scene,
            SceneId = scene.Guid,
            SceneName = GetDisplayName(scene, language),
            SceneSortIndex = scene.Index,
            SlideId = slide.Guid,
            SlideName = GetDisplayName(slide, language),
            SlideSortIndex = slide.Index,
            LayerId = layer?.Guid ?? Guid.Empty,
            LayerName = layer == null ? null : GetDisplayName(layer, language),
            LayerSortIndex = GetLayerSortIndex(layer)
        };
    }

    /// <summary>
    /// Location with the containing scene but no slide — for scene-level entries that
    /// have no slide position of their own.
    /// </summary>
    public static ProjectReferenceLocation? ForScene(IScene? scene, ILanguage? language = null)
    {
        if (scene == null)
        {
            return null;
        }

        // SlideSortIndex -1 sorts this scene-level entry before any slide whose index is 0 or
        // above. SlideName stays null.
        return new ProjectReferenceLocation
        {
            GroupKind = ProjectReferenceGroupKind.Scene,
            SceneId = scene.Guid,
            SceneName = GetDisplayName(scene, language),
            SceneSortIndex = scene.Index,
            SlideId = Guid.Empty,
            SlideSortIndex = -1
        };
    }

    private static ProjectReferenceLocation? TryBuildMasterLocation(
        IBaseLayout baseLayout,
        ISubSlide? layer,
        ILanguage? language)
    {
        // A master slide is its own master; a layout reaches its master through MasterSlide.
        var masterSlide = baseLayout.MasterSlide ?? baseLayout as IMasterSlide;
        if (masterSlide == null)
        {
            return null;
        }

        // Only a Role of exactly "Feedback" gives FeedbackMaster; any other role gives
        // ContentMaster. The master itself gets slide sort index 0 and each layout gets its Index
        // + 1, so a layout with Index 0 sorts at 1, right after its master. The layout's SlideName
        // is its plain Name, not the language-specific name.
        return new ProjectReferenceLocation
        {
            GroupKind = masterSlide.Role == "Feedback"
                ? ProjectReferenceGroupKind.FeedbackMaster
                : ProjectReferenceGroupKind.ContentMaster,
            SceneId = masterSlide.Guid,
            SceneName = MasterSlideDisplayNames.GetMasterPath(masterSlide),
            SceneSortIndex = masterSlide.Index,
            SlideId = baseLayout.Guid,
            SlideName = baseLayout.Name,
            SlideSortIndex = baseLayout is IMasterSlide ? 0 : baseLayout.Index + 1,
            LayerId = layer?.Guid ?? Guid.Empty,
            LayerName = layer == null ? null : GetDisplayName(layer, language),
            LayerSortIndex = GetLayerSortIndex(layer)
        };
    }

    private static string GetDisplayName(ISlideBase slideBase, ILanguage? language)
    {
        return language != null ? slideBase.DisplayNameForLanguage(language) : slideBase.DisplayName;
    }

    private static string GetDisplayName(IScene scene, ILanguage? language)
    {
        return language != null ? scene.DisplayNameForLanguage(language) : scene.DisplayName;
    }

    /// <summary>
    /// Adding one keeps on-slide entries at 0, ahead of the first layer: a layer with Index 0 sorts
    /// at 1.
    /// </summary>
    private static int GetLayerSortIndex(ISubSlide? layer)
    {
        return layer != null ? layer.Index + 1 : 0;
    }
}
