/*
 * The asset collection of a project, tied to a project, a package and a project file. Assets are
 * created from files, images, byte buffers, encoded media, character configurations, video imports
 * and 3D model files. Each create method takes an optional createAction that receives the mutable
 * form of the new asset. Assets can be found by guid, file name or instance, and added or removed.
 * The whole set can be opened from a zip file or a package, written to an XElement, and preloaded.
 */
using ICSharpCode.SharpZipLib.Zip;
using Zaldaren.Package;
using IDisposable = System.IDisposable;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Design.Characters;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Video.Design;

namespace Zaldaren.Design;

public interface IAssets : IEnumerable<IAsset>, ITranslationItemsProvider, ITranslationMediaItemsProvider, IDisposable
{
    IProjectBase Project { get; set; }
    IPackage Package { get; }
    IProjectFile ProjectFile { get; }

    int Count { get; }

    /// <summary>
    /// Settable flag with no further contract shown.
    /// </summary>
    bool Fixup { get; set; }

    /// <summary>
    /// Enumerates only the primary assets among those in use.
    /// </summary>
    IEnumerable<IAsset> PrimaryOnlyAssetsInUse { get; }

    XElement CreateXElement(IXWriter writer, XName name);

    void OpenAllAssets(ZipFile zipFile);

    void OpenAllAssets(IPackage package);

    void CopyFromTheme(ITheme themeToAdd);

    void Add(IAsset asset);
    bool Remove(IAsset asset);

    IAsset FindAsset(Guid assetGuid);
    IAsset FindAssetByFileName(string fileName);
    IAsset FindAsset(IAsset asset);

    /// <summary>
    /// replacingAsset defaults to false.
    /// </summary>
    IAsset CreateAsset(string sourceFileName, Action<IMutableAsset> createAction = null, bool replacingAsset = false);
    IAsset CreateEncodedAsset(string encodedFileName, string sourceFileName, Action<IMutableAsset> createAction = null);
    /// <summary>
    /// maxImageSizeOverride is a nullable int and defaults to null.
    /// </summary>
    IAsset CreateAsset(Image image, Action<IMutableAsset> createAction = null, int? maxImageSizeOverride = null);
    IAsset CreateAsset(Image image, string sourceFile, Action<IMutableAsset> createAction = null, int? maxImageSizeOverride = null);
    IAsset CreateAsset(string name, byte[] buffer, Action<IMutableAsset> createAction = null);

    /// <summary>
    /// The consumers are passed as a params array together with the configuration.
    /// </summary>
    IAsset FindCharacterAsset(ICharacterShapeConfiguration configuration, params IAssetConsumer[] consumers);
    IAsset CreateCharacterAsset(ICharacterShapeConfiguration configuration, Action<IMutableCharacterAsset> createAction = null, Image characterImage = null);
    IAsset CreateVectorAsset(string sourceFileName, Action<IMutableAsset> createAction = null);

    IAudioAsset FindAudioAssetByFileName(string fileName);

    /// <summary>
    /// importSource defaults to VideoOrAudio, and sourceFileName and waveFileName default to null.
    /// </summary>
    IAudioAsset CreateAudioAsset(string encodedFileName, string sourceFileName = null,
        AudioImportSource importSource = AudioImportSource.VideoOrAudio,
        Action<IMutableAudioAsset> createAction = null, string waveFileName = null);

    /// <summary>
    /// Takes a userState object as well as the file name.
    /// </summary>
    IVideoAsset FindVideoAssetByFileName(string fileName, object userState);

    IVideoAsset CreateVideoAsset(VideoImportAsset importVideo, Action<IMutableVideoAsset> createAction = null);

    /// <summary>A 3D model asset read from a model file (.glb).</summary>
    Zaldaren.Design.ThreeDMedia.IThreeDObjectAsset CreateThreeDObjectAsset(string sourceFileName, Action<IMutableAsset> createAction = null);

    /// <summary>A 3D model asset from a model file's bytes; name gives its file name and display name.</summary>
    Zaldaren.Design.ThreeDMedia.IThreeDObjectAsset CreateThreeDObjectAsset(string name, byte[] buffer, Action<IMutableAsset> createAction = null);

    /// <summary>
    /// Returns an IDisposable, so a using block can mark the span of the update.
    /// </summary>
    IDisposable BeginUpdate();

    void AddAssetReference(IAssetUsageCalculator calculator);

    void EnsureAssetsAreLoaded();

    /// <summary>
    /// Preload returns nothing, and WaitForPreloadingAsync returns a Task to await.
    /// </summary>
    void Preload();
    Task WaitForPreloadingAsync();
}
