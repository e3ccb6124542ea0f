using System;
using System.IO;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video;
using Zaldaren.IO;
using Zaldaren.Model;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Shapes;

namespace ElbeLia.Import.PowerPoint;

/// <summary>
/// Imports the slides of a presentation (.pptx, read through OpenXml) into a story. This part holds
/// what the shape importers and the media store call back into while a presentation is imported:
/// the import's temp folder, its cancel state, how a failed shape is handled, and how media become
/// story shapes.
/// </summary>
public sealed partial class PowerPointImporter
{
    private string importTempPath;

    /// <summary>
    /// The folder this import extracts media and captions into; made on first use.
    /// </summary>
    internal string ImportTempPath => importTempPath ??= Directory.CreateDirectory(Path.Combine(PathHelper.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

    /// <summary>
    /// Set when the user cancels the running import; the shape loops stop after the current shape.
    /// </summary>
    internal bool Canceled { get; private set; }

    /// <summary>
    /// A shape that fails is logged and left out; the rest of the slide still imports.
    /// </summary>
    internal void HandleException(Exception exception)
    {
        PowerPointImportLog.Exception(exception);
    }

    /// <summary>
    /// Re-encodes a video the player can't play into MP4; false when the conversion failed.
    /// </summary>
    internal bool ConvertVideo(string inputPath, string outputPath)
    {
        var converter = new VideoConverter(inputPath, outputPath, null);
        converter.Run();
        return converter.Success;
    }

    /// <summary>
    /// Adds the MP4 to the project's video library and places it on the shape's slide.
    /// </summary>
    internal IVideoShape CreateVideoShape(ImportShapeContext context, string mp4Path)
    {
        var asset = VideoImporter.AddVideoAssetCore(null, mp4Path, null, Zaldaren.Design.Video.VideoImportSource.Insert, false);
        if (asset == null)
        {
            return null;
        }
        return ShapeFactory.CreateShape<IVideoShape>(shape => shape.Initialize(context.StorylineSlide, asset));
    }

    /// <summary>
    /// Places the audio file on the slide as a sound.
    /// </summary>
    internal ISound CreateSoundShape(ISlide slide, string mp3Path)
    {
        return ShapeFactory.Create<CompositeSound>(sound => sound.Initialize(slide, mp3Path, null, AudioImportSource.Import));
    }
}
