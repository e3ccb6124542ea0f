using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Zaldaren.Design.Characters;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Video.Design;

namespace Zaldaren.Design;

/// <summary>
/// The media library of a project or theme: its assets, found by id or file name, made from
/// files, pictures and buffers, read from and written to the project package.
/// </summary>
[Serializable]
internal sealed partial class Assets : DisposableBase, IAssets
{

    internal const string LocalName = "assets";

    private readonly AssetCollection collection;

    [NonSerialized]
    private Task preloading = Task.CompletedTask;

    public Assets(IProjectBase project)
    {
        collection = new AssetCollection(this);
        Project = project;
    }

    public Assets(Assets other, CopyOptions copyOptions)
    {
        collection = new AssetCollection(other.collection, copyOptions) { Owner = this };
        Project = other.Project;
    }

    public Assets(IProjectBase project, XElement xelement, IXContext context)
    {
        collection = new AssetCollection(xelement, context) { Owner = this };
        Project = project;
    }

    public IProjectBase Project { get; set; }

    public IProjectFile ProjectFile => Project?.ProjectFile;

    public IPackage Package => ProjectFile?.Package;

    public int Count => collection.Count;

    public bool Fixup
    {
        get => collection.Fixup;
        set => collection.Fixup = value;
    }

    /// <summary>
    /// The assets that something uses, without the language variants.
    /// </summary>
    public IEnumerable<IAsset> PrimaryOnlyAssetsInUse =>
        collection.AsReadOnly().Where(asset => asset.Consumers.Count > 0 && !IsVariant(asset)).ToList();

    private bool IsVariant(IAsset asset) =>
        collection.AsReadOnly().Any(other => !ReferenceEquals(other, asset) && other.Variants != null &&
                                             other.GetAssetGuids().Skip(1).Contains(asset.Guid));

    public IEnumerator<IAsset> GetEnumerator() => collection.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public XElement CreateXElement(IXWriter writer, XName name) => collection.CreateXElement(writer, name ?? LocalName);

    public void OpenAllAssets(ZipFile zipFile)
    {
        foreach (var asset in collection.AsReadOnly())
        {
            asset.Open(zipFile);
        }
    }

    public void OpenAllAssets(IPackage package)
    {
        foreach (var asset in collection.AsReadOnly())
        {
            asset.Open(package);
        }
    }

    /// <summary>
    /// A theme's assets that the project does not hold yet are added as copies.
    /// </summary>
    public void CopyFromTheme(ITheme themeToAdd)
    {
        if (themeToAdd?.Assets == null || ReferenceEquals(themeToAdd.Assets, this))
        {
            return;
        }

        foreach (var asset in themeToAdd.Assets.ToList())
        {
            if (FindAsset(asset.Guid) == null)
            {
                Add(ObjectCloner.Clone(asset));
            }
        }
    }

    public void Add(IAsset asset) => collection.Add(asset);

    public bool Remove(IAsset asset) => collection.Remove(asset);

    public IAsset FindAsset(Guid assetGuid) => collection.FindAssetByGuid(assetGuid);

    /// <summary>
    /// The asset made from that file: by its source path, or else by its original file name.
    /// </summary>
    public IAsset FindAssetByFileName(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }

        var assets = collection.AsReadOnly();
        return assets.FirstOrDefault(asset => string.Equals(asset.Source, fileName, StringComparison.OrdinalIgnoreCase)) ??
               assets.FirstOrDefault(asset => string.Equals(asset.OriginalFilename, Path.GetFileName(fileName), StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The project's asset with the same id, or else with the same data.
    /// </summary>
    public IAsset FindAsset(IAsset asset)
    {
        if (asset == null)
        {
            return null;
        }

        return FindAsset(asset.Guid) ??
               collection.AsReadOnly().FirstOrDefault(existing => existing.AssetType == asset.AssetType &&
                                                                  !string.IsNullOrEmpty(asset.StreamChecksum) &&
                                                                  existing.StreamChecksum == asset.StreamChecksum);
    }

    public IAsset CreateAsset(string sourceFileName, Action<IMutableAsset> createAction = null, bool replacingAsset = false)
    {
        if (AssetTypeCalculator.IsVector(sourceFileName))
        {
            return CreateVectorAsset(sourceFileName, createAction);
        }

        return CreateEncodedAsset(sourceFileName, sourceFileName, createAction);
    }

    public IAsset CreateEncodedAsset(string encodedFileName, string sourceFileName, Action<IMutableAsset> createAction = null)
    {
        return AddNew(new Asset(), asset => asset.LoadFromFile(encodedFileName, sourceFileName), createAction);
    }

    public IAsset CreateAsset(Image image, Action<IMutableAsset> createAction = null, int? maxImageSizeOverride = null)
    {
        return CreateAsset(image, null, createAction, maxImageSizeOverride);
    }

    /// <summary>
    /// A picture larger than the given size is scaled down to fit it before it is stored.
    /// </summary>
    public IAsset CreateAsset(Image image, string sourceFile, Action<IMutableAsset> createAction = null, int? maxImageSizeOverride = null)
    {
        if (image == null)
        {
            return null;
        }

        return AddNew(new Asset(), asset =>
        {
            if (maxImageSizeOverride is { } maxSize && maxSize > 0 && (image.Width > maxSize || image.Height > maxSize))
            {
                var scale = Math.Min((float)maxSize / image.Width, (float)maxSize / image.Height);
                using var scaled = new Bitmap(image, new Size(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))));
                asset.SetPropertiesFromFile(scaled, sourceFile);
            }
            else
            {
                asset.SetPropertiesFromFile(image, sourceFile);
            }

            return true;
        }, createAction);
    }

    public IAsset CreateAsset(string name, byte[] buffer, Action<IMutableAsset> createAction = null)
    {
        return AddNew(new Asset(), asset =>
        {
            asset.OriginalFilename = Path.GetFileName(name);
            asset.AssetType = AssetTypeCalculator.CalculateFromFileName(name);
            asset.CalculateDisplayName(Path.GetFileNameWithoutExtension(name));
            using var stream = new MemoryStream(buffer ?? Array.Empty<byte>());
            asset.SetBuffer(stream);
            return true;
        }, createAction);
    }

    public Zaldaren.Design.ThreeDMedia.IThreeDObjectAsset CreateThreeDObjectAsset(string sourceFileName, Action<IMutableAsset> createAction = null)
    {
        return (Zaldaren.Design.ThreeDMedia.IThreeDObjectAsset)AddNew(new Zaldaren.Design.ThreeDMedia.ThreeDObjectAsset(), asset => asset.LoadFromFile(sourceFileName, sourceFileName), createAction);
    }

    public Zaldaren.Design.ThreeDMedia.IThreeDObjectAsset CreateThreeDObjectAsset(string name, byte[] buffer, Action<IMutableAsset> createAction = null)
    {
        return (Zaldaren.Design.ThreeDMedia.IThreeDObjectAsset)AddNew(new Zaldaren.Design.ThreeDMedia.ThreeDObjectAsset(), asset =>
        {
            asset.OriginalFilename = Path.GetFileName(name);
            asset.AssetType = AssetTypeCalculator.CalculateFromFileName(name);
            asset.CalculateDisplayName(Path.GetFileNameWithoutExtension(name));
            using var stream = new MemoryStream(buffer ?? Array.Empty<byte>());
            asset.SetBuffer(stream);
            return true;
        }, createAction);
    }

    public IAsset FindCharacterAsset(ICharacterShapeConfiguration configuration, params IAssetConsumer[] consumers)
    {
        var asset = collection.AsReadOnly().OfType<ICharacterAsset>()
            .FirstOrDefault(character => character.Configuration != null && character.Configuration.Equals(configuration)) as IAsset;
        asset?.AddConsumers(consumers);
        return asset;
    }

    public IAsset CreateCharacterAsset(ICharacterShapeConfiguration configuration, Action<IMutableCharacterAsset> createAction = null, Image characterImage = null)
    {
        var asset = new CharacterAsset { Configuration = configuration, AssetType = AssetType.Png };
        asset.CalculateDisplayName(configuration?.Name ?? "Character");
        if (characterImage != null)
        {
            asset.SetPropertiesFromFile(characterImage, configuration?.Name);
        }

        createAction?.Invoke(asset);
        Add(asset);
        return asset;
    }

    public IAsset CreateVectorAsset(string sourceFileName, Action<IMutableAsset> createAction = null)
    {
        return AddNew(new VectorAsset(), asset => asset.LoadFromFile(sourceFileName, sourceFileName), createAction);
    }

    public IAudioAsset FindAudioAssetByFileName(string fileName) => FindAssetByFileName(fileName) as IAudioAsset;

    public IAudioAsset CreateAudioAsset(string encodedFileName, string sourceFileName = null,
        AudioImportSource importSource = AudioImportSource.VideoOrAudio,
        Action<IMutableAudioAsset> createAction = null, string waveFileName = null)
    {
        var asset = new AudioAsset();
        if (!asset.LoadFromFile(encodedFileName, sourceFileName ?? encodedFileName))
        {
            asset.Dispose();
            return null;
        }

        if (!string.IsNullOrEmpty(waveFileName))
        {
            asset.WorkingWave = waveFileName;
        }

        createAction?.Invoke(asset);
        Add(asset);
        return asset;
    }

    public IVideoAsset FindVideoAssetByFileName(string fileName, object userState)
    {
        return collection.AsReadOnly().OfType<IVideoAsset>()
            .FirstOrDefault(asset => string.Equals(asset.Source, fileName, StringComparison.OrdinalIgnoreCase) && Equals(asset.UserState, userState));
    }

    /// <summary>
    /// The encoded file becomes the asset, the input file its source; an alternate format is made
    /// as an asset of its own and linked.
    /// </summary>
    public IVideoAsset CreateVideoAsset(VideoImportAsset importVideo, Action<IMutableVideoAsset> createAction = null)
    {
        if (importVideo == null)
        {
            return null;
        }

        var encodedFile = string.IsNullOrEmpty(importVideo.OutputFilePath) ? importVideo.InputFilePath : importVideo.OutputFilePath;
        var asset = new VideoAsset();
        if (!asset.LoadFromFile(encodedFile, importVideo.InputFilePath))
        {
            asset.Dispose();
            return null;
        }

        if (importVideo.AssetType is { } assetType)
        {
            asset.AssetType = assetType;
        }

        asset.EncodingPackage = importVideo.EncodingPackage;
        asset.CompressedOnInsert = importVideo.CompressedOnInsert;

        if (importVideo.AlternateFormat != null && CreateVideoAsset(importVideo.AlternateFormat) is { } alternate)
        {
            asset.AlternateFormatAsset = alternate;
        }

        createAction?.Invoke(asset);
        Add(asset);
        return asset;
    }

    public IDisposable BeginUpdate() => collection.SuspendNotifications();

    public void AddAssetReference(IAssetUsageCalculator calculator)
    {
        foreach (var asset in collection.AsReadOnly())
        {
            asset.AddAssetReference(calculator);
        }
    }

    /// <summary>
    /// Assets without data yet are read from the project package.
    /// </summary>
    public void EnsureAssetsAreLoaded()
    {
        var package = Package;
        if (package == null)
        {
            return;
        }

        foreach (var asset in collection.AsReadOnly().Where(asset => string.IsNullOrEmpty(asset.WorkingFilename) || !File.Exists(asset.WorkingFilename)))
        {
            asset.Open(package);
        }
    }

    /// <summary>
    /// Preloadable assets are prepared in the background; WaitForPreloadingAsync waits for them.
    /// </summary>
    public void Preload()
    {
        var preloadable = collection.AsReadOnly().OfType<IPreloadableAsset>().ToList();
        if (preloadable.Count == 0)
        {
            return;
        }

        preloading = Task.Run(() =>
        {
            foreach (var asset in preloadable)
            {
                asset.Preload(CancellationToken.None);
            }
        });
    }

    public Task WaitForPreloadingAsync() => preloading ?? Task.CompletedTask;

    public IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language = null)
    {
        return collection.AsReadOnly().OfType<ITranslationItemsProvider>().SelectMany(asset => asset.GetTranslationTextItemsForTarget(target, language)).ToList();
    }

    public IEnumerable<ITranslationMediaUnit> GetTranslationMediaItemsForTarget(TranslationTarget target, ILanguage language = null)
    {
        return collection.AsReadOnly().OfType<ITranslationMediaItemsProvider>().SelectMany(asset => asset.GetTranslationMediaItemsForTarget(target, language)).ToList();
    }

    private IAsset AddNew(Asset asset, Func<Asset, bool> load, Action<IMutableAsset> createAction)
    {
        if (!load(asset))
        {
            asset.Dispose();
            return null;
        }

        createAction?.Invoke(asset);
        Add(asset);
        return asset;
    }

    protected override void DisposeManagedResources()
    {
        collection.Dispose();
        base.DisposeManagedResources();
    }
}
