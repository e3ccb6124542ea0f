/*
 * Builds a tree of display names and ids for a project, with one SceneMetadata per scene and one
 * SlideMetadata per slide, in the order the project enumerates them. Each slide also carries a
 * PNG-labelled image data URI of its thumbnail, so building the tree renders a thumbnail for every
 * slide.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Runtime.Versioning;
using Zaldaren.Enums;
using Zaldaren.Web;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Model.Player;

namespace ElbeLia.Ai.Metadata;

[SupportedOSPlatform("windows")]
internal sealed class ProjectMetadata
{
    public List<SceneMetadata> Scenes { get; } = [];

    public ProjectMetadata(IProject project)
    {

        foreach (IScene scene in project.Scenes)
        {
            Scenes.Add(new SceneMetadata(scene));
        }
    }
}

[SupportedOSPlatform("windows")]
internal sealed class SceneMetadata
{
    public string DisplayName { get; }
    public Guid Id { get; }

    public List<SlideMetadata> Slides { get; } = [];

    public SceneMetadata(IScene scene)
    {
        DisplayName = scene.DisplayName;
        Id = scene.Guid;

        foreach (ISlide slide in scene.Slides)
        {
            Slides.Add(new SlideMetadata(slide));
        }
    }
}

[SupportedOSPlatform("windows")]
internal sealed class SlideMetadata
{
    public string DisplayName { get; }
    public Guid Id { get; }
    public string? Thumbnail { get; }

    public SlideMetadata(ISlide slide)
    {
        DisplayName = slide.DisplayName;
        Id = slide.Guid;

        // The thumbnail object is disposed at the end of the using block, after its image has been
        // encoded into the data URI string, so only the string is kept.
        using (var thumb = slide.GetThumbnail(100, Guid.NewGuid()))
        {
            Thumbnail = HttpUtility.GetImageDataUri(thumb.Image, thumb.Image.FindEncoder(), AssetType.Png.ToHumanReadableString());
        }
    }
}
