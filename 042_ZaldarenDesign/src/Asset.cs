using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Zaldaren.Design.Ai.AltText;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// A media file of the project (picture, sound, video, character, 3D object ...). Its data is kept
/// in a working file on disk while the project is open, and in a media part named after the
/// asset's key when the project is saved.
/// </summary>
[Serializable]
internal class Asset : BaseAsset, IAsset, IMutableAsset, ITranslationItemsProvider, ITranslationMediaItemsProvider
{
    internal const string LocalName = "media";

    private string originalFilename = string.Empty;
    private string source = string.Empty;
    private DateTime dateAdded = DateTime.Now;
    private DateTime dateModified = DateTime.Now;
    private DateTime? dateImported;
    private DateTime? dateEdited;
    private long size;
    private bool isDeleted;
    private bool isHiddenIfNotUsed;
    private bool? isTranslatable;
    private string altText = string.Empty;
    private AiAltTextGenerationData altTextGenerationData;
    private string mediaDescription = string.Empty;
    private string note = string.Empty;
    private string streamChecksum = string.Empty;
    private string sourceChecksum = string.Empty;
    private IGenerationData generationData;
    private AssetVariants variants;

    [NonSerialized]
    private string workingFilename;

    [NonSerialized]
    private object userState;

    [NonSerialized]
    private List<IAssetConsumer> consumers = new List<IAssetConsumer>();

    protected override XName XName => LocalName;

    public Asset()
    {
        variants = new AssetVariants(this);
    }

    public Asset(Asset other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        originalFilename = other.originalFilename;
        source = other.source;
        dateAdded = other.dateAdded;
        dateModified = other.dateModified;
        dateImported = other.dateImported;
        dateEdited = other.dateEdited;
        size = other.size;
        isDeleted = other.isDeleted;
        isHiddenIfNotUsed = other.isHiddenIfNotUsed;
        isTranslatable = other.isTranslatable;
        altText = other.altText;
        altTextGenerationData = other.altTextGenerationData;
        mediaDescription = other.mediaDescription;
        note = other.note;
        streamChecksum = other.streamChecksum;
        sourceChecksum = other.sourceChecksum;
        generationData = other.generationData;
        variants = new AssetVariants(other.variants ?? new AssetVariants(), copyOptions) { PrimaryAsset = this };

        // The copy gets a working file of its own, so editing one never changes the other.
        if (File.Exists(other.WorkingFilename))
        {
            using var stream = File.OpenRead(other.WorkingFilename);
            WriteWorkingFile(stream);
        }
    }

    public Asset(XElement xelement, IXContext context)
        : base(xelement, context)
    {
        variants ??= new AssetVariants(this);
    }

    protected Asset(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        variants ??= new AssetVariants(this);
    }

    #region IAsset properties

    public string OriginalFilename
    {
        get => originalFilename;
        set => originalFilename = value ?? string.Empty;
    }

    public string Source
    {
        get => source;
        set
        {
            if (source != value)
            {
                source = value ?? string.Empty;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The name the asset takes from its file: the original file name without its extension.
    /// </summary>
    public string DisplayFileName => Path.GetFileNameWithoutExtension(OriginalFilename ?? string.Empty);

    public DateTime DateAdded
    {
        get => dateAdded;
        set => dateAdded = value;
    }

    public DateTime DateModified
    {
        get => dateModified;
        set => dateModified = value;
    }

    public bool IsImported => dateImported.HasValue;

    public bool IsDeleted
    {
        get => isDeleted;
        set => isDeleted = value;
    }

    public DateTime? DateImported
    {
        get => dateImported;
        set => dateImported = value;
    }

    public DateTime? DateEdited
    {
        get => dateEdited;
        set => dateEdited = value;
    }

    public long Size
    {
        get => size;
        set => size = value;
    }

    /// <summary>
    /// The extension of the original file, or failing that the one the asset type stands for.
    /// </summary>
    public string AssetFileExtension
    {
        get
        {
            var extension = Path.GetExtension(OriginalFilename ?? string.Empty);
            if (!string.IsNullOrEmpty(extension))
            {
                return extension.ToLowerInvariant();
            }

            // The asset types are described by their extensions (".png", ".mp3" ...).
            return typeof(AssetType).GetField(AssetType.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? string.Empty;
        }
    }

    public string ExportFileName =>
        string.Concat((string.IsNullOrEmpty(DisplayName) ? DisplayFileName : DisplayName).Split(Path.GetInvalidFileNameChars())) + AssetFileExtension;

    public virtual bool? IsTranslatable
    {
        get => isTranslatable;
        set => isTranslatable = value;
    }

    public bool IsHiddenIfNotUsed
    {
        get => isHiddenIfNotUsed;
        set => isHiddenIfNotUsed = value;
    }

    /// <summary>
    /// The file that holds the asset's data while the project is open; empty when no data was set.
    /// </summary>
    public string WorkingFilename
    {
        get => workingFilename ?? string.Empty;
        internal set => workingFilename = value;
    }

    public IReadOnlyList<IAssetConsumer> Consumers => consumers;

    protected virtual bool SupportsAltText => AssetTypeCalculator.IsImage(AssetType);

    public bool HasAltText => !string.IsNullOrEmpty(altText);

    public string AltText
    {
        get => altText;
        set
        {
            if (altText != value)
            {
                altText = value ?? string.Empty;
                OnPropertyChanged();
            }
        }
    }

    public AiAltTextGenerationData AltTextGenerationData => altTextGenerationData;

    public bool HasMediaDescription => !string.IsNullOrEmpty(mediaDescription);

    public string MediaDescription
    {
        get => mediaDescription;
        set => mediaDescription = value ?? string.Empty;
    }

    public string Note
    {
        get => note;
        set => note = value ?? string.Empty;
    }

    public string StreamChecksum
    {
        get => streamChecksum;
        set => streamChecksum = value ?? string.Empty;
    }

    public string SourceChecksum
    {
        get => sourceChecksum;
        set => sourceChecksum = value ?? string.Empty;
    }

    public object UserState
    {
        get => userState;
        set => userState = value;
    }

    public IGenerationData GenerationData
    {
        get => generationData;
        set => generationData = value;
    }

    public AssetVariants Variants => variants ??= new AssetVariants(this);

    /// <summary>
    /// The name of the asset's media part in a saved project.
    /// </summary>
    protected string TargetName => Guid.MediaReferenceKey();

    #endregion

    #region Alt text

    public string GetAltTextForLanguage(ILanguage language)
    {
        // A language with a variant of its own reads the variant's alt text.
        if (language != null && Variants.HasVariantForLanguage(language))
        {
            var variant = Variants.GetAssetForLanguage(language);
            if (variant != null && !ReferenceEquals(variant, this))
            {
                return variant.AltText;
            }
        }

        return AltText;
    }

    protected virtual string GetAccessibleShapeAltText() => SupportsAltText ? AltText : string.Empty;

    /// <summary>
    /// Alt text set by hand drops the data of a generated one.
    /// </summary>
    public void SetAltText(string newAltText)
    {
        AltText = newAltText;
        altTextGenerationData = null;
    }

    public void SetAiAltTextData(AiAltTextGenerationData aiData)
    {
        altTextGenerationData = aiData;
    }

    #endregion

    #region Data

    public byte[] GetBuffer()
    {
        return File.Exists(WorkingFilename) ? File.ReadAllBytes(WorkingFilename) : null;
    }

    public void SetBuffer(Stream sourceStream)
    {
        WriteWorkingFile(sourceStream);
        DateModified = DateTime.Now;
    }

    /// <summary>
    /// Copies the stream into a new working file and takes its size and checksum.
    /// </summary>
    protected void WriteWorkingFile(Stream sourceStream)
    {
        var fileName = PathHelper.GetTempFileName(AssetFileExtension);
        using (var target = File.Create(fileName))
        {
            sourceStream.CopyTo(target);
        }

        workingFilename = fileName;
        size = new FileInfo(fileName).Length;
        streamChecksum = FileChecksumCalculator.GetChecksum(fileName);
        OnPropertyChanged(nameof(WorkingFilename));
    }

    public void CalculateDisplayName(string baseName)
    {
        DisplayName = AssetNameCalculator.CalculateDisplayName(baseName ?? string.Empty);
    }

    /// <summary>
    /// Takes the names, type and dates from the file; the data itself is read by LoadFromFile.
    /// </summary>
    public void SetPropertiesFromFile(string encodedFileName, string sourceFileName)
    {
        sourceFileName ??= encodedFileName;
        OriginalFilename = Path.GetFileName(sourceFileName);
        Source = sourceFileName;
        AssetType = AssetTypeCalculator.CalculateFromFileName(encodedFileName);
        DateAdded = DateTime.Now;
        DateModified = File.Exists(sourceFileName) ? File.GetLastWriteTime(sourceFileName) : DateTime.Now;
        CalculateDisplayName(Path.GetFileNameWithoutExtension(sourceFileName));
        if (File.Exists(sourceFileName))
        {
            SourceChecksum = FileChecksumCalculator.GetChecksum(sourceFileName);
        }
    }

    /// <summary>
    /// A picture without a file is kept as PNG.
    /// </summary>
    public void SetPropertiesFromFile(Image image, string originalFileName)
    {
        OriginalFilename = Path.ChangeExtension(Path.GetFileName(originalFileName ?? "image"), ".png");
        Source = originalFileName ?? string.Empty;
        AssetType = AssetType.Png;
        DateAdded = DateTime.Now;
        DateModified = DateTime.Now;
        CalculateDisplayName(Path.GetFileNameWithoutExtension(OriginalFilename));

        using var stream = new MemoryStream();
        image.Save(stream, ImageFormat.Png);
        stream.Position = 0;
        WriteWorkingFile(stream);
    }

    public bool LoadFromFile(string encodedFileName, string sourceFileName)
    {
        if (!File.Exists(encodedFileName))
        {
            return false;
        }

        SetPropertiesFromFile(encodedFileName, sourceFileName);
        using var stream = File.OpenRead(encodedFileName);
        WriteWorkingFile(stream);
        return true;
    }

    public virtual IImageContainer GetImage(int maxSize = 0, bool rasterize = false)
    {
        if (!File.Exists(WorkingFilename) || !AssetTypeCalculator.IsImage(AssetType))
        {
            return null;
        }

        var image = new ImageContainer(WorkingFilename);
        if (maxSize <= 0 || image.Image == null || (image.Image.Width <= maxSize && image.Image.Height <= maxSize))
        {
            return image;
        }

        // Larger pictures are scaled down to fit a square of maxSize, keeping their proportions.
        using (image)
        {
            var scale = Math.Min((float)maxSize / image.Image.Width, (float)maxSize / image.Image.Height);
            var size = new Size(Math.Max(1, (int)(image.Image.Width * scale)), Math.Max(1, (int)(image.Image.Height * scale)));
            return new ImageContainer(new Bitmap(image.Image, size));
        }
    }

    public bool SaveAssetToFile(string fileName)
    {
        if (!File.Exists(WorkingFilename))
        {
            return false;
        }

        File.Copy(WorkingFilename, fileName, true);
        return true;
    }

    public string SaveAssetToTempFile()
    {
        var fileName = PathHelper.GetTempFileName(AssetFileExtension);
        return SaveAssetToFile(fileName) ? fileName : null;
    }

    /// <summary>
    /// For zipped assets (web objects, packages): the files are extracted into a new temporary
    /// folder, whose path is returned.
    /// </summary>
    public string UnzipToTempFolder()
    {
        var folder = Path.Combine(PathHelper.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        if (File.Exists(WorkingFilename))
        {
            new FastZip().ExtractZip(WorkingFilename, folder, null);
        }

        return folder;
    }

    #endregion

    #region Package

    public IDataPart DataPart(IPackage package)
    {
        return package?.GetMediaDataPart(TargetName);
    }

    /// <summary>
    /// Reads the asset's data from its media part in the package; an asset whose part the package
    /// lacks is recorded in the package's errors.
    /// </summary>
    public void Open(IPackage package)
    {
        var part = DataPart(package);
        if (part == null)
        {
            package?.Errors?.AddMissingAsset(this);
            return;
        }

        using var stream = part.Read();
        WriteWorkingFile(stream);
    }

    /// <summary>
    /// Reads the asset's data from the zip entry named after its media part.
    /// </summary>
    public void Open(ZipFile zipFile)
    {
        var entry = zipFile?.Cast<ZipEntry>().FirstOrDefault(e => e.IsFile && Path.GetFileNameWithoutExtension(e.Name) == TargetName);
        if (entry == null)
        {
            return;
        }

        using var stream = zipFile.GetInputStream(entry);
        WriteWorkingFile(stream);
    }

    /// <summary>
    /// Writes the data into the saved project's media part, once per part.
    /// </summary>
    public void WritePart(IXWriter writer)
    {
        if (!File.Exists(WorkingFilename) || writer.Context.MediaDataPartExists(TargetName))
        {
            return;
        }

        var partType = AssetTypeTypeInfo.GetMediaDataPartType(AssetType);
        using var target = writer.AddMediaDataPart(partType, TargetName).Write();
        using var stream = File.OpenRead(WorkingFilename);
        stream.CopyTo(target);
    }

    #endregion

    #region Consumers and references

    public virtual IEnumerable<Guid> GetAssetGuids()
    {
        yield return Guid;

        foreach (var language in ProjectProvider.Current?.Languages ?? Enumerable.Empty<ILanguage>())
        {
            var variant = Variants.HasVariantForLanguage(language) ? Variants.GetAssetForLanguage(language) : null;
            if (variant != null && variant.Guid != Guid)
            {
                yield return variant.Guid;
            }
        }
    }

    public void AddAssetReference(IAssetUsageCalculator calculator)
    {
        AddAssetReference(calculator, new Lazy<List<IAssetConsumer>>(() => consumers.ToList()));
    }

    /// <summary>
    /// Each consumer of this asset also uses the variant of the calculator's language.
    /// </summary>
    protected virtual void AddAssetReference(IAssetUsageCalculator calculator, Lazy<List<IAssetConsumer>> lazyConsumers)
    {
        if (calculator.Language == null || !Variants.HasVariantForLanguage(calculator.Language))
        {
            return;
        }

        var variant = Variants.GetAssetForLanguage(calculator.Language);
        if (variant == null || variant.Guid == Guid)
        {
            return;
        }

        foreach (var consumer in lazyConsumers.Value)
        {
            calculator.AddReference(consumer, variant.Guid);
        }
    }

    public void AddConsumers(params IAssetConsumer[] newConsumers)
    {
        foreach (var consumer in newConsumers.Where(c => c != null && !consumers.Contains(c)))
        {
            consumers.Add(consumer);
        }
    }

    public void RemoveConsumers(params IAssetConsumer[] oldConsumers)
    {
        foreach (var consumer in oldConsumers)
        {
            consumers.Remove(consumer);
        }
    }

    #endregion

    #region Translation

    public virtual IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language = null)
    {
        return Enumerable.Empty<ITranslationTextUnit>();
    }

    public virtual IEnumerable<ITranslationMediaUnit> GetTranslationMediaItemsForTarget(TranslationTarget target, ILanguage language = null)
    {
        return Enumerable.Empty<ITranslationMediaUnit>();
    }

    #endregion

    #region Serialization

    private static class SerializationConstants
    {
        public const string OriginalFilename = "originalFilename";
        public const string Source = "source";
        public const string DateAdded = "dateAdded";
        public const string DateModified = "dateModified";
        public const string DateImported = "dateImported";
        public const string DateEdited = "dateEdited";
        public const string Size = "size";
        public const string IsDeleted = "isDeleted";
        public const string IsHiddenIfNotUsed = "hiddenIfNotUsed";
        public const string IsTranslatable = "translatable";
        public const string AltText = "altText";
        public const string MediaDescription = "mediaDescription";
        public const string Note = "note";
        public const string StreamChecksum = "streamChecksum";
        public const string SourceChecksum = "sourceChecksum";
        public const string Variants = "variants";
        public const string GenerationData = "generationData";
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);

        element.Add(
            new XAttribute(SerializationConstants.OriginalFilename, OriginalFilename),
            new XAttribute(SerializationConstants.Source, Source),
            new XAttribute(SerializationConstants.DateAdded, DateAdded),
            new XAttribute(SerializationConstants.DateModified, DateModified),
            new XAttribute(SerializationConstants.Size, Size),
            new XAttribute(SerializationConstants.IsDeleted, IsDeleted),
            new XAttribute(SerializationConstants.IsHiddenIfNotUsed, IsHiddenIfNotUsed),
            new XAttribute(SerializationConstants.StreamChecksum, StreamChecksum),
            new XAttribute(SerializationConstants.SourceChecksum, SourceChecksum));

        if (DateImported is { } imported)
        {
            element.Add(new XAttribute(SerializationConstants.DateImported, imported));
        }

        if (DateEdited is { } edited)
        {
            element.Add(new XAttribute(SerializationConstants.DateEdited, edited));
        }

        if (IsTranslatable is { } translatable)
        {
            element.Add(new XAttribute(SerializationConstants.IsTranslatable, translatable));
        }

        if (HasAltText)
        {
            element.Add(new XAttribute(SerializationConstants.AltText, AltText));
        }

        if (altTextGenerationData != null)
        {
            element.Add(altTextGenerationData.ToXElement(AiAltTextGenerationData.DefaultSerializationString));
        }

        if (HasMediaDescription)
        {
            element.Add(new XAttribute(SerializationConstants.MediaDescription, MediaDescription));
        }

        if (!string.IsNullOrEmpty(Note))
        {
            element.Add(new XElement(SerializationConstants.Note, Note));
        }

        if (generationData != null)
        {
            var generationElement = new XElement(SerializationConstants.GenerationData);
            GenerationDataManager.WriteXElement(writer, generationElement, generationData);
            element.Add(generationElement);
        }

        if (Variants.CreateXElement(writer, SerializationConstants.Variants) is { } variantsElement)
        {
            element.Add(variantsElement);
        }

        WritePart(writer);
        writer.AddMediaReference(Guid);

        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        originalFilename = (string)xelement.Attribute(SerializationConstants.OriginalFilename) ?? string.Empty;
        source = (string)xelement.Attribute(SerializationConstants.Source) ?? string.Empty;
        dateAdded = (DateTime?)xelement.Attribute(SerializationConstants.DateAdded) ?? DateTime.Now;
        dateModified = (DateTime?)xelement.Attribute(SerializationConstants.DateModified) ?? dateAdded;
        dateImported = (DateTime?)xelement.Attribute(SerializationConstants.DateImported);
        dateEdited = (DateTime?)xelement.Attribute(SerializationConstants.DateEdited);
        size = (long?)xelement.Attribute(SerializationConstants.Size) ?? 0;
        isDeleted = (bool?)xelement.Attribute(SerializationConstants.IsDeleted) ?? false;
        isHiddenIfNotUsed = (bool?)xelement.Attribute(SerializationConstants.IsHiddenIfNotUsed) ?? false;
        isTranslatable = (bool?)xelement.Attribute(SerializationConstants.IsTranslatable);
        altText = (string)xelement.Attribute(SerializationConstants.AltText) ?? string.Empty;
        mediaDescription = (string)xelement.Attribute(SerializationConstants.MediaDescription) ?? string.Empty;
        note = (string)xelement.Element(SerializationConstants.Note) ?? string.Empty;
        streamChecksum = (string)xelement.Attribute(SerializationConstants.StreamChecksum) ?? string.Empty;
        sourceChecksum = (string)xelement.Attribute(SerializationConstants.SourceChecksum) ?? string.Empty;

        if (xelement.Element(AiAltTextGenerationData.DefaultSerializationString) is { } altTextElement)
        {
            altTextGenerationData = new AiAltTextGenerationData(altTextElement);
        }

        if (xelement.Element(SerializationConstants.GenerationData) is { } generationElement)
        {
            generationData = GenerationDataManager.ReadXElement(generationElement, context);
        }

        variants = xelement.Element(SerializationConstants.Variants) is { } variantsElement
            ? new AssetVariants(this, variantsElement)
            : new AssetVariants(this);

        // The data is read from the saved project's media part, when the context has one.
        if (context?.GetMediaDataPart(TargetName) is { } part)
        {
            using var stream = part.Read();
            WriteWorkingFile(stream);
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(SerializationConstants.OriginalFilename, originalFilename);
        info.AddValue(SerializationConstants.Source, source);
        info.AddValue(SerializationConstants.DateAdded, dateAdded);
        info.AddValue(SerializationConstants.DateModified, dateModified);
        info.AddValue(SerializationConstants.Size, size);
        info.AddValue(SerializationConstants.IsDeleted, isDeleted);
        info.AddValue(SerializationConstants.AltText, altText);
        info.AddValue(SerializationConstants.MediaDescription, mediaDescription);
        info.AddValue(SerializationConstants.Note, note);
        info.AddValue(SerializationConstants.StreamChecksum, streamChecksum);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        switch (entry.Name)
        {
            case SerializationConstants.OriginalFilename:
                originalFilename = (string)entry.Value ?? string.Empty;
                return true;
            case SerializationConstants.Source:
                source = (string)entry.Value ?? string.Empty;
                return true;
            case SerializationConstants.DateAdded:
                dateAdded = (DateTime)entry.Value;
                return true;
            case SerializationConstants.DateModified:
                dateModified = (DateTime)entry.Value;
                return true;
            case SerializationConstants.Size:
                size = (long)entry.Value;
                return true;
            case SerializationConstants.IsDeleted:
                isDeleted = (bool)entry.Value;
                return true;
            case SerializationConstants.AltText:
                altText = (string)entry.Value ?? string.Empty;
                return true;
            case SerializationConstants.MediaDescription:
                mediaDescription = (string)entry.Value ?? string.Empty;
                return true;
            case SerializationConstants.Note:
                note = (string)entry.Value ?? string.Empty;
                return true;
            case SerializationConstants.StreamChecksum:
                streamChecksum = (string)entry.Value ?? string.Empty;
                return true;
            default:
                return false;
        }
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        consumers ??= new List<IAssetConsumer>();
        variants ??= new AssetVariants(this);
    }

    #endregion

    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();
        if (File.Exists(workingFilename))
        {
            try
            {
                File.Delete(workingFilename);
            }
            catch (IOException)
            {
                // A working file still open elsewhere is left for the temp folder's cleanup.
            }
        }
    }
}
