/*
 * Describes one imported video file and how it was produced. AlternateFormat links another asset
 * of the same shape, so assets can form a chain.
 */
using Zaldaren.Enums;

namespace Zaldaren.Video.Design;

public class VideoImportAsset
{
    #region Public Properties
    public AssetType? AssetType { get; set; }

    public bool CompressedOnInsert { get; set; }

    public IEncodingPackage EncodingPackage { get; set; }

    public string InputFilePath { get; set; }

    public string OutputFilePath { get; set; }

    public VideoImportAsset AlternateFormat { get; set; }
    #endregion Public Properties
}
