using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Doubles.IO;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Writes a photographic delivery as the content library installs it: "characterId.apc" (each
/// pose's image and thumbnail through the image cryptor, and the encrypted pose metadata, in a
/// password zip) and "Thumbnails.zip" (the chosen hero pose's thumbnails under "characterId/").
/// </summary>
internal sealed class PhotographicCharacterPackager : IDisposable
{
    internal const string PackageExtension = ".apc";
    private const int PoseThumbnailMaxDimension = 512;

    private readonly IObserver<int> progressObserver;
    private readonly IFileSystem fileSystem;
    private readonly IRawPhotographicCharacterPoses rawPoses;
    private readonly string heroPoseFilePath;
    private readonly IPhotographicCharacterPoseFactory poseFactory;
    private readonly IPhotographicCharacterPoseSerializer poseSerializer;
    private readonly ICharacterThumbnails thumbnails;
    private readonly IStreamContainerFactory streamContainerFactory;
    private readonly ICryptor cryptor;
    private readonly ICryptor imageCryptor;
    private int stepCount;
    private int step;

    public PhotographicCharacterPackager(IObserver<int> progressObserver, IFileSystem fileSystem, IRawPhotographicCharacterPoses rawPoses,
        string heroPoseFilePath, IPhotographicCharacterPoseFactory poseFactory, IPhotographicCharacterPoseSerializer poseSerializer,
        ICharacterThumbnails thumbnails, IStreamContainerFactory streamContainerFactory, IPhotographicCharacterPoseMap poseMap,
        ISerializer serializer, ICryptorFactory cryptorFactory, ICryptorFactory imageCryptorFactory)
    {
        this.progressObserver = progressObserver;
        this.fileSystem = fileSystem;
        this.rawPoses = rawPoses;
        this.heroPoseFilePath = heroPoseFilePath;
        this.poseFactory = poseFactory;
        this.poseSerializer = poseSerializer;
        this.thumbnails = thumbnails;
        this.streamContainerFactory = streamContainerFactory;
        cryptor = cryptorFactory.Create(Zaldaren.ContentLibrary.Core.Internal.PhotographicCharacter.PhotographicPassword);
        imageCryptor = imageCryptorFactory.Create(Zaldaren.ContentLibrary.Core.Internal.PhotographicCharacter.PhotographicPassword);
        thumbnails.Progressed += OnProgressed;
    }

    public async Task CreateAsync(string outputDirectoryPath)
    {
        string characterId = ViewModel.PhotographicCharacter.GetCharacterId(rawPoses);
        stepCount = rawPoses.FullCropFilePaths.Count + PhotographicCharacterThumbnails.StepCount;
        step = 0;

        fileSystem.CreateDirectory(outputDirectoryPath);
        await Task.Run(() => WritePackage(Path.Combine(outputDirectoryPath, characterId + PackageExtension))).ConfigureAwait(true);

        using (Stream thumbnailsStream = fileSystem.FileCreate(Path.Combine(outputDirectoryPath, IllustratedCharacterPackager.ThumbnailsFileName)))
        using (IWriteableStreamContainer thumbnailsContainer = streamContainerFactory.Create(thumbnailsStream))
        {
            var characterContainer = new CharacterDirectoryStreamContainer(thumbnailsContainer, characterId);
            await Task.Run(() => thumbnails.Save(characterContainer)).ConfigureAwait(true);
        }

        progressObserver.OnCompleted();
    }

    private void WritePackage(string packageFilePath)
    {
        var poses = new List<IPhotographicCharacterPose>();
        using (Stream packageStream = fileSystem.FileCreate(packageFilePath))
        using (IWriteableStreamContainer package = streamContainerFactory.Create(packageStream, Zaldaren.ContentLibrary.Core.Internal.PhotographicCharacter.PhotographicPassword))
        {
            foreach (string fullCropFilePath in rawPoses.FullCropFilePaths)
            {
                using (Image full = ReadImage(fullCropFilePath))
                using (Bitmap thumbnail = full.Resize(PoseThumbnailMaxDimension, InterpolationMode.HighQualityBicubic))
                {
                    Rectangle torso = GetCropRectangle(full, rawPoses.GetTorsoFilePath(fullCropFilePath));
                    Rectangle headshot = GetCropRectangle(full, rawPoses.GetHeadshotFilePath(fullCropFilePath));
                    float scale = (float)thumbnail.Width / full.Width;
                    IPhotographicCharacterPose pose = poseFactory.Create(Path.GetFileNameWithoutExtension(fullCropFilePath),
                        string.Equals(fullCropFilePath, heroPoseFilePath, StringComparison.OrdinalIgnoreCase),
                        torso, headshot, Scale(torso, scale), Scale(headshot, scale));

                    AddImage(package, pose.Path, full);
                    AddImage(package, pose.ThumbnailPath, thumbnail);
                    poses.Add(pose);
                }

                OnProgressed(this, EventArgs.Empty);
            }

            using (Stream metadata = poseSerializer.Serialize(poses))
            using (Stream encrypted = cryptor.Encrypt(metadata))
            {
                package.AddEntry(IllustratedCharacterPackager.MetadataEntryName, encrypted);
            }
        }
    }

    private Image ReadImage(string filePath)
    {
        using (Stream stream = fileSystem.FileOpen(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            return new Bitmap(Image.FromStream(stream));
        }
    }

    private Rectangle GetCropRectangle(Image full, string cropFilePath)
    {
        using (Image crop = ReadImage(cropFilePath))
        {
            return ViewModel.PhotographicCharacter.GetCropRectangle(full.Size, crop.Size);
        }
    }

    private static Rectangle Scale(Rectangle rectangle, float scale)
    {
        return Rectangle.Round(new RectangleF(rectangle.X * scale, rectangle.Y * scale, rectangle.Width * scale, rectangle.Height * scale));
    }

    private void AddImage(IWriteableStreamContainer package, string entryName, Image image)
    {
        using (var png = new MemoryStream())
        {
            image.Save(png, ImageFormat.Png);
            png.Position = 0;
            using (Stream encrypted = imageCryptor.Encrypt(png))
            {
                package.AddEntry(entryName, encrypted);
            }
        }
    }

    private void OnProgressed(object sender, EventArgs e)
    {
        progressObserver.OnNext(++step * 100 / stepCount);
    }

    public void Dispose()
    {
        thumbnails.Progressed -= OnProgressed;
    }
}
