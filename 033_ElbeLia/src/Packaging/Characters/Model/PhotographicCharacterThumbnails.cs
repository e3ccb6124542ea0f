/*
 * Produces four PNG images for a photographic pose and adds each one as an entry to a writable
 * stream container. The pose file itself yields a full-view thumbnail and a larger hero image, and
 * torso and headshot thumbnails come from files whose paths the raw poses object derives. Each
 * image is read from the file system, scaled to a maximum dimension and encoded as PNG, and a
 * Progressed event follows each entry.
 */
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Doubles.IO;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using System;

namespace ElbeLia.Packaging.Characters.Model;

internal sealed class PhotographicCharacterThumbnails : ICharacterThumbnails
{
    private const string HeroFileName = "hero.png";
    private const int HeroMaxDimension = 2048;

    private readonly IRawPhotographicCharacterPoses rawPhotographicPoses;
    private readonly string posePath;
    private readonly IFileSystem fileSystem;

    /// <summary>
    /// Matches the four SaveThumbnail calls in Save, one Progressed event per call, so listeners
    /// can turn events into a fraction of the work done.
    /// </summary>
    internal static int StepCount => 4;

    public event EventHandler? Progressed;


    public PhotographicCharacterThumbnails(IRawPhotographicCharacterPoses rawPhotographicPoses, string posePath,
        IFileSystem fileSystem)
    {
        this.rawPhotographicPoses = rawPhotographicPoses;
        this.posePath = posePath;
        this.fileSystem = fileSystem;
    }

    public void Save(IWriteableStreamContainer destinationStreamContainer)
    {
        SaveThumbnail(posePath, destinationStreamContainer, CropType.Full.GetFileName(),
            CropType.Full.GetMaxThumbnailDimension());
        SaveThumbnail(posePath, destinationStreamContainer, HeroFileName, HeroMaxDimension);
        SaveThumbnail(rawPhotographicPoses.GetTorsoFilePath(posePath), destinationStreamContainer, CropType.Torso.GetFileName(),
            CropType.Torso.GetMaxThumbnailDimension());
        SaveThumbnail(rawPhotographicPoses.GetHeadshotFilePath(posePath), destinationStreamContainer, CropType.Headshot.GetFileName(),
            CropType.Headshot.GetMaxThumbnailDimension());
    }

    private void SaveThumbnail(string inputFilePath, IWriteableStreamContainer destinationStreamContainer,
        string entryName, int maxDimensionPixels)
    {
        using Stream inputStream = fileSystem.FileOpen(inputFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        using Image originalImage = Image.FromStream(inputStream);
        using Bitmap resizedThumbnailImage = originalImage.Resize(maxDimensionPixels, InterpolationMode.HighQualityBicubic);
        using MemoryStream thumbnailImageStream = new MemoryStream();
        resizedThumbnailImage.Save(thumbnailImageStream, ImageFormat.Png);
        // Rewinds after encoding so the container reads the PNG from its first byte.
        thumbnailImageStream.Position = 0;
        destinationStreamContainer.AddEntry(entryName, thumbnailImageStream, true);
        // Progress is raised only after the entry is added. If a read or decode throws, no event
        // fires for that step and Save stops with the remaining images unwritten.
        NotifyProgressed();
    }

    private void NotifyProgressed()
    {
        OnProgressed(EventArgs.Empty);
    }

    private void OnProgressed(EventArgs args)
    {
        Progressed?.Invoke(this, args);
    }
}
