using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Renders a character's poses: the package thumbnail poses into a "poses.zip" entry of the
/// destination, and the review poses as .png files into a folder for the artist to check.
/// </summary>
internal sealed class IllustratedCharacterPoses : IIllustratedCharacterPoses
{
    private const string PosesContainerName = "poses.zip";
    private const string ImageExtension = ".png";

    private readonly IIllustratedCharacterPosesFactory posesFactory;
    private readonly IIllustratedCharacterRenderer renderer;
    private readonly IStreamContainerFactory streamContainerFactory;
    private readonly IFileSystem fileSystem;
    private readonly string characterId;

    public event EventHandler Progressed;

    public IllustratedCharacterPoses(IIllustratedCharacterPosesFactory posesFactory, IIllustratedCharacterRenderer renderer,
        IStreamContainerFactory streamContainerFactory, IFileSystem fileSystem, string characterId)
    {
        this.posesFactory = posesFactory;
        this.renderer = renderer;
        this.streamContainerFactory = streamContainerFactory;
        this.fileSystem = fileSystem;
        this.characterId = characterId;
    }

    public int StepCount => posesFactory.CreatePackageThumbnailPoses().Count() + posesFactory.CreateReviewPoses().Count();

    public Task WritePosesPackageAsync(IWriteableStreamContainer destinationStreamContainer)
    {
        return Task.Run(() =>
        {
            using (IWriteableStreamContainer posesContainer = streamContainerFactory.Create(destinationStreamContainer, PosesContainerName))
            {
                foreach (var pose in posesFactory.CreatePackageThumbnailPoses())
                {
                    using (Stream stream = Render(pose, CropType.Full.GetMaxThumbnailDimension()))
                    {
                        posesContainer.AddEntry(GetFileName(pose), stream, true);
                    }

                    Progressed?.Invoke(this, EventArgs.Empty);
                }
            }
        });
    }

    public Task WriteReviewPosesAsync(string outputDirectoryPath)
    {
        return Task.Run(() =>
        {
            fileSystem.CreateDirectory(outputDirectoryPath);
            foreach (var pose in posesFactory.CreateReviewPoses())
            {
                using (Stream stream = Render(pose, CropType.Full.GetMaxThumbnailDimension()))
                using (Stream file = fileSystem.FileCreate(Path.Combine(outputDirectoryPath, GetFileName(pose))))
                {
                    stream.CopyTo(file);
                }

                Progressed?.Invoke(this, EventArgs.Empty);
            }
        });
    }

    private Stream Render(Tuple<IllustratedCharacterExpression, IllustratedCharacterPose, IllustratedCharacterPerspective> pose, int maxDimension)
    {
        return renderer.RenderBitmap(characterId, pose.Item1, pose.Item2, pose.Item3, CropType.Full, maxDimension);
    }

    private static string GetFileName(Tuple<IllustratedCharacterExpression, IllustratedCharacterPose, IllustratedCharacterPerspective> pose)
    {
        return $"{pose.Item1}_{pose.Item2}_{pose.Item3}{ImageExtension}".ToLowerInvariant();
    }
}
