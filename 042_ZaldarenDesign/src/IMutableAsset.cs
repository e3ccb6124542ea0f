/*
 * Writable asset record covering identity and type, file names, source, display name, dates, size,
 * checksums, alt text, notes and generation data, with its consumers listed read-only. Its methods
 * get the raw buffer, fill it from a stream, derive a display name from a base name, and set
 * properties or load content from file names or an Image.
 */
using Zaldaren.Enums;
using Zaldaren.Design.Ai.AltText;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Design;

public interface IMutableAsset
{
    #region properties
    Guid Guid { get; }

    AssetType AssetType { get; set; }

    string OriginalFilename { get; set; }

    string Source { get; set; }

    string DisplayName { get; set; }

    DateTime DateAdded { get; set; }

    DateTime DateModified { get; set; }

    bool IsImported { get; }

    bool IsDeleted { get; set; }

    /// <summary>
    /// These dates are nullable, so an unset import or edit time is null rather than a default
    /// DateTime.
    /// </summary>
    DateTime? DateImported { get; set; }

    DateTime? DateEdited { get; set; }

    long Size { get; set; }

    string AssetFileExtension { get; }

    bool IsHiddenIfNotUsed { get; set; }

    IReadOnlyList<Model.IAssetConsumer> Consumers { get; }

    bool HasAltText { get; }

    string AltText { get; set; }

    string MediaDescription { get; set; }

    string Note { get; set; }

    string WorkingFilename { get; }

    string SourceChecksum { get; set; }

    string StreamChecksum { get; set; }

    bool IsMissing { get; }

    IGenerationData GenerationData { get; set; }
    #endregion

    #region methods
    byte[] GetBuffer();

    void SetBuffer(System.IO.Stream sourceStream);

    void CalculateDisplayName(string baseName);

    void SetPropertiesFromFile(string encodedFileName, string sourceFileName);

    void SetPropertiesFromFile(Image image, string originalFileName);

    bool LoadFromFile(string encodedFileName, string sourceFileName);

    void SetAltText(string altText);

    void SetAiAltTextData(AiAltTextGenerationData aiData);
    #endregion
}
