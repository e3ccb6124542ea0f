/*
 * Gathers a snapshot of the authoring application's state for an AI turn, driven by a
 * StorylineContextArgs request, and serializes it with GetJson. The constructor fills each part
 * only when its argument set is non-null or its flag is true, so unrequested parts stay null or
 * default. The current slide thumbnail is encoded as JPEG bytes and kept out of the JSON.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Utils;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using static Zaldaren.Design.Views;
using Zaldaren.Model;
using Zaldaren.Timeline;
using Zaldaren.Windows.Forms;

namespace ElbeLia.AI.Chat.Context;

internal sealed class StorylineContext
{
    internal StorylineContext()
    {
    }

    public StorylineContext(
        IStorylineContext applicationContext,
        StorylineContextArgs args,
        ISelectedSlidesProvider selectedSlidesProvider,
        ISelectedScenesProvider selectedScenesProvider)
    {
        // A null request yields an empty context: every reference property stays null and
        // CurrentView keeps the enum's default value.
        if (args == null)
        {
            return;
        }

        // Read once and reused, so the slide model, thumbnail and selected shape ids all describe
        // the same current slide.
        var currentSlideBase = applicationContext.CurrentSlideBase;

        if (args.ProjectContextArgs != null)
        {
            Project = new ProjectContext(applicationContext.Project, args.ProjectContextArgs);
        }

        if (args.CurrentSlideBaseContextArgs != null && currentSlideBase != null)
        {
            CurrentSlide = applicationContext.CurrentSlideBase == null? null: SlideModelFactory.Create(
                currentSlideBase, 
                args.CurrentSlideBaseContextArgs);
        }

        if (args.CurrentSlideBaseThumbnail && currentSlideBase != null)
        {
            CurrentSlideBaseThumbnail = GetSlideBaseThumbnailBytes(currentSlideBase);
        }

        if (args.SelectedShapeIds && currentSlideBase != null)
        {
            SelectedShapeIds = currentSlideBase.SelectedShapes
                .Select(shape => shape.UniqueKey)
                .ToArray();
        }

        // A null provider gives an empty array rather than null, so a requested selection is never
        // null.
        if (args.SelectedSlideIds)
        {
            SelectedSlideIds = selectedSlidesProvider?.SelectedSlides
                .Select(slide => slide.UniqueKey)
                .ToArray() ?? [];
        }

        if (args.SelectedSceneIds)
        {
            SelectedSceneIds = selectedScenesProvider?.SelectedScenes
                .Select(scene => scene.UniqueKey)
                .ToArray() ?? [];
        }

        if (args.CurrentStorylineView)
        {
            // Maps the raw view value onto StorylineView. Any value other than Slide, Story,
            // Preview or Master becomes Unknown.
            CurrentView = (StorylineView)applicationContext.View switch
            {
                StorylineView.Slide => StorylineView.Slide,
                StorylineView.Story => StorylineView.Story,
                StorylineView.Preview => StorylineView.Preview,
                StorylineView.Master => StorylineView.Master,
                _ => StorylineView.Unknown
            };
        }

        // SceneContext builds slide models only when the nested SlideBaseContextArgs is non-null.
        // Otherwise it carries identity and counts alone.
        if (args.CurrentSceneContextArgs != null)
        {
            var scene = applicationContext.CurrentScene;

            if (scene != null)
            {
                CurrentScene = new SceneContext(
                    scene,
                    args.CurrentSceneContextArgs.SlideBaseContextArgs);
            }
        }
    }

    public SlideModelBase CurrentSlide { get; internal set; }

    public ProjectContext Project { get; internal set; }

    /// <summary>
    /// Excluded from the serialized JSON, so callers read the bytes from this property directly.
    /// </summary>
    [JsonIgnore]
    public byte[] CurrentSlideBaseThumbnail { get; }

    public string[] SelectedShapeIds { get; }

    public string[] SelectedSlideIds { get; }

    public string[] SelectedSceneIds { get; }

    public StorylineView CurrentView { get; init; }

    public SceneContext CurrentScene { get; }

    public string GetJson()
    {
        return JsonHelper.SerializeToJson(this);
    }

    /// <summary>
    /// Returns null when the slide does not implement IThumbnailFactory or the thumbnail has no
    /// image. Otherwise it returns JPEG bytes at quality 75.
    /// </summary>
    private static byte[] GetSlideBaseThumbnailBytes(ISlideBase slideBase)
    {
        var source = slideBase as IThumbnailFactory;

        if (source == null)
        {
            return null;
        }

        // Passes 200 and a new Guid on every call. The returned thumbnail is disposed when the
        // method returns.
        using var thumbnail = source.GetThumbnail(200, Guid.NewGuid());
        
        if (thumbnail?.Image == null)
        {
            return null;
        }

        using var stream = new MemoryStream();
        // First throws if no installed encoder reports the JPEG format id.
        var jpegEncoder = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
        using var encoderParameters = new EncoderParameters(1);
        // GDI+ JPEG quality runs from 0 to 100, and 75 trades file size against image fidelity.
        encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 75L);
        thumbnail.Image.Save(stream, jpegEncoder, encoderParameters);

        return stream.ToArray();
    }
}
