/*
 * Describes one stored media asset in an IAssets collection: its type, file names, dates, size,
 * checksums, alt text, media description and variants. Content is loaded with Open from a package
 * or zip file. It can then be read as a byte buffer, an image, a saved file, a temp file or an
 * unzipped temp folder, and written out with WritePart or DataPart. Consumers are tracked with
 * AddConsumers and RemoveConsumers, and usage is counted through AddAssetReference. The asset also
 * supports binary and XElement serialization, cloning and disposal, and raises PropertyChanged.
 */
using ICSharpCode.SharpZipLib.Zip;
using Zaldaren.Package;
using Zaldaren.Translation;
using Zaldaren.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Design.Ai.AltText;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design;

public interface IAsset : ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable
{
    IAssets Assets { get; }
    AssetType AssetType { get; }
    string OriginalFilename { get; }
    string Source { get; }
    string DisplayName { get; }
    string DisplayFileName { get; }
    DateTime DateAdded { get; }
    DateTime DateModified { get; }

    bool IsImported { get; }
    bool IsDeleted { get; }
    DateTime? DateImported { get; }
    DateTime? DateEdited { get; }

    long Size { get; }

    string AssetFileExtension { get; }

    string ExportFileName { get; }
    bool IsMissing { get; }

    /// <summary>
    /// Nullable, so it can hold no value as well as true or false.
    /// </summary>
    bool? IsTranslatable { get; }
    bool IsHiddenIfNotUsed { get; }

    string WorkingFilename { get; }

    IReadOnlyList<IAssetConsumer> Consumers { get; }

    bool HasAltText { get; }
    string AltText { get; }

    AiAltTextGenerationData AltTextGenerationData { get; }

    bool HasMediaDescription { get; }
    string MediaDescription { get; }
    string Note { get; }

    string StreamChecksum { get; }
    string SourceChecksum { get; }

    object UserState { get; }
    IGenerationData GenerationData { get; set; }

    AssetVariants Variants { get; }

    /// <summary>
    /// Takes a language, while AltText has none.
    /// </summary>
    string GetAltTextForLanguage(ILanguage language);

    void WritePart(IXWriter writer);

    IDataPart DataPart(IPackage package);

    byte[] GetBuffer();

    /// <summary>
    /// maxSize defaults to 0 and rasterize to false.
    /// </summary>
    IImageContainer GetImage(int maxSize = 0, bool rasterize = false);

    bool SaveAssetToFile(string fileName);

    string SaveAssetToTempFile();

    string UnzipToTempFolder();

    void Open(IPackage package);

    void Open(ZipFile zipFile);

    IEnumerable<Guid> GetAssetGuids();

    void AddAssetReference(IAssetUsageCalculator calculator);

    /// <summary>
    /// Both take params arrays, so one call can add or remove several consumers.
    /// </summary>
    void AddConsumers(params IAssetConsumer[] newConsumers);

    void RemoveConsumers(params IAssetConsumer[] oldConsumers);

    event PropertyChangedEventHandler PropertyChanged;
}
