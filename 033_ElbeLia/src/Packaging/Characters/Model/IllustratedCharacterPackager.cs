using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.Packaging.Characters.ViewModel;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Writes an illustrated delivery as the content library installs it: "characterId.aic" (the
/// encrypted parts and their metadata in a password zip) and "Thumbnails.zip" (the thumbnails and
/// the pose images under "characterId/"), then the review poses into a "Review" folder.
/// </summary>
internal sealed class IllustratedCharacterPackager
{
    internal const string PackageExtension = ".aic";
    internal const string ThumbnailsFileName = "Thumbnails.zip";
    internal const string MetadataEntryName = "metadata.xml";
    private const string ReviewFolderName = "Review";

    private readonly IObserver<int> progressObserver;
    private readonly IFileSystem fileSystem;
    private readonly IFileSystemCleaner fileSystemCleaner;
    private readonly IStreamContainerFactory streamContainerFactory;
    private readonly IRawIllustratedCharacterParts rawParts;
    private readonly IIllustratedCharacterPartSerializer partSerializer;
    private readonly IIllustratedCharacterPoses poses;
    private readonly ICharacterThumbnails thumbnails;
    private readonly ICryptorFactory cryptorFactory;
    private int stepCount;
    private int step;

    public IllustratedCharacterPackager(IObserver<int> progressObserver, IFileSystem fileSystem, IFileSystemCleaner fileSystemCleaner,
        IStreamContainerFactory streamContainerFactory, IRawIllustratedCharacterParts rawParts, IIllustratedCharacterPartSerializer partSerializer,
        IIllustratedCharacterPoses poses, ICharacterThumbnails thumbnails, ICryptorFactory cryptorFactory)
    {
        this.progressObserver = progressObserver;
        this.fileSystem = fileSystem;
        this.fileSystemCleaner = fileSystemCleaner;
        this.streamContainerFactory = streamContainerFactory;
        this.rawParts = rawParts;
        this.partSerializer = partSerializer;
        this.poses = poses;
        this.thumbnails = thumbnails;
        this.cryptorFactory = cryptorFactory;
    }

    public async Task CreateAsync(string outputDirectoryPath)
    {
        var files = rawParts.Heads.Select(pair => new KeyValuePair<string, IEnumerable<IIllustratedCharacterPart>>(pair.Key, pair.Value))
            .Concat(rawParts.Bodies.Select(pair => new KeyValuePair<string, IEnumerable<IIllustratedCharacterPart>>(pair.Key, pair.Value)))
            .ToList();
        string characterId = IllustratedCharacter.GetCharacterId(files.First().Key);
        string packageFilePath = Path.Combine(outputDirectoryPath, characterId + PackageExtension);
        string thumbnailsFilePath = Path.Combine(outputDirectoryPath, ThumbnailsFileName);

        stepCount = files.Count + poses.StepCount + IllustratedCharacterThumbnails.StepCount;
        step = 0;
        poses.Progressed += OnProgressed;
        thumbnails.Progressed += OnProgressed;
        try
        {
            fileSystem.CreateDirectory(outputDirectoryPath);
            await Task.Run(() => WritePackage(files, packageFilePath)).ConfigureAwait(true);

            using (Stream thumbnailsStream = fileSystem.FileCreate(thumbnailsFilePath))
            using (IWriteableStreamContainer thumbnailsContainer = streamContainerFactory.Create(thumbnailsStream))
            {
                var characterContainer = new CharacterDirectoryStreamContainer(thumbnailsContainer, characterId);
                await Task.Run(() => thumbnails.Save(characterContainer)).ConfigureAwait(true);
                await poses.WritePosesPackageAsync(characterContainer).ConfigureAwait(true);
            }

            await poses.WriteReviewPosesAsync(Path.Combine(outputDirectoryPath, ReviewFolderName)).ConfigureAwait(true);
            progressObserver.OnCompleted();
        }
        catch
        {
            // A half-written package must not be installed.
            fileSystemCleaner.TryDeleteFile(packageFilePath);
            fileSystemCleaner.TryDeleteFile(thumbnailsFilePath);
            throw;
        }
        finally
        {
            poses.Progressed -= OnProgressed;
            thumbnails.Progressed -= OnProgressed;
        }
    }

    /// <summary>
    /// Each file is stored once, encrypted, under its native part's entry name; a flipped part
    /// shares that entry. The metadata lists every part.
    /// </summary>
    private void WritePackage(List<KeyValuePair<string, IEnumerable<IIllustratedCharacterPart>>> files, string packageFilePath)
    {
        ICryptor cryptor = cryptorFactory.Create(Zaldaren.ContentLibrary.Core.Internal.IllustratedCharacter.IllustratedPassword);
        var parts = new List<IIllustratedCharacterPart>();
        using (Stream packageStream = fileSystem.FileCreate(packageFilePath))
        using (IWriteableStreamContainer package = streamContainerFactory.Create(packageStream, Zaldaren.ContentLibrary.Core.Internal.IllustratedCharacter.IllustratedPassword))
        {
            foreach (var file in files)
            {
                using (Stream partStream = fileSystem.FileOpen(file.Key, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (Stream encrypted = cryptor.Encrypt(partStream))
                {
                    package.AddEntry(file.Value.First().Path, encrypted);
                }

                parts.AddRange(file.Value);
                OnProgressed(this, EventArgs.Empty);
            }

            using (Stream metadata = partSerializer.Serialize(parts))
            using (Stream encrypted = cryptor.Encrypt(metadata))
            {
                package.AddEntry(MetadataEntryName, encrypted);
            }
        }
    }

    private void OnProgressed(object sender, EventArgs e)
    {
        progressObserver.OnNext(++step * 100 / stepCount);
    }
}
