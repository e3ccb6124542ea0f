/*
 * Wraps an embedded media asset. The constructor copies the asset's metadata and writes its
 * content to a file in the temp folder, named from the asset Guid and extension. Matches later
 * compares two assets and prefers a checksum of those temp files over their metadata. A null
 * source gives an asset with HasAsset false and every other value at its default.
 */
using System;
using System.IO;
using Zaldaren.IO;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public class Asset : ImportBase
{
    /// <summary>
    /// Cached checksum. Null means it has not been computed yet, and an empty string records that
    /// no temp file existed at the first read.
    /// </summary>
    private string checksum;

    public Asset(object asset, string tempFolder)
    {
        if (asset != null)
        {
            this.HasAsset = true;
            this.AssetFileExtension = GetProperty<string>(asset, "AssetFileExtension");
            this.OriginalFilename = GetProperty<string>(asset, "OriginalFilename");
            this.Source = GetProperty<string>(asset, "Source");
            this.DateModified = GetProperty<DateTime>(asset, "DateModified");
            this.Size = GetProperty<long>(asset, "Size");
            this.DisplayName = GetProperty<string>(asset, "DisplayName");
            this.Guid = GetProperty<Guid>(asset, "Guid");
            // For a Guid g and extension ".png", the file name is g's string form followed by
            // ".png" inside tempFolder, so the same asset seen twice maps to the same path.
            var tempFileName = this.Guid + this.AssetFileExtension;
            this.TempFileName = Path.Combine(tempFolder, tempFileName);
            // An existing file is reused rather than saved again, so repeated imports of the same
            // asset Guid write it only once.
            if (!File.Exists(this.TempFileName))
            {
                InvokeMethod(asset, "SaveAssetToFile", this.TempFileName);
            }

            this.AssetType = GetProperty<int>(asset, "AssetType");
        }
    }

    public string AssetFileExtension { get; private set; }

    public int AssetType { get; private set; }

    public DateTime DateModified { get; private set; }

    public string DisplayName { get; private set; }

    public Guid Guid { get; set; }

    public bool HasAsset { get; private set; }

    public string OriginalFilename { get; set; }

    public long Size { get; private set; }

    public string Source { get; private set; }

    public string TempFileName { get; set; }

    internal string Checksum
    {
        get
        {
            // The checksum is computed on first access and then kept for later reads.
            if (this.checksum is null)
            {
                if (File.Exists(this.TempFileName))
                {
                    this.checksum = FileChecksumCalculator.GetChecksum(this.TempFileName);
                }
                else
                {
                    this.checksum = string.Empty;
                }
            }

            return this.checksum;
        }
    }

    internal bool Matches(Asset asset2)
    {
        // Content comparison is used only when both sides have a non-empty checksum. If either
        // temp file was missing, the metadata comparison below decides instead.
        if (!string.IsNullOrEmpty(this.Checksum) && !string.IsNullOrEmpty(asset2.Checksum))
        {
            return this.Checksum == asset2.Checksum;
        }

        if (this.OriginalFilename != asset2.OriginalFilename || this.Source != asset2.Source || this.DisplayName != asset2.DisplayName || this.Guid != asset2.Guid || this.AssetType != asset2.AssetType)
        {
            return false;
        }

        return true;
    }
}
