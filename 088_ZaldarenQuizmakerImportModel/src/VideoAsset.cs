/*
 * Extends an asset with its original size and modification time, whether it was compressed on
 * insert, and an optional encoding package.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable()]
public sealed class VideoAsset : Asset
{
    public long OriginalSize { get; private set; }
    public DateTime OriginalDateModified { get; private set; }
    public EncodingPackage EncodingPackage { get; private set; }
    public bool CompressedOnInsert { get; private set; }

    public VideoAsset(object videoAsset, string tempFolder) : base(videoAsset, tempFolder)
    {
        // For a null source these stay at their defaults: size 0, DateTime.MinValue, false and a
        // null EncodingPackage.
        if (videoAsset != null)
        {
            OriginalSize = GetProperty<long>(videoAsset, "OriginalSize");
            OriginalDateModified = GetProperty<DateTime>(videoAsset, "OriginalDateModified");
            CompressedOnInsert = GetProperty<bool>(videoAsset, "CompressedOnInsert");
            var encodingPackage = GetProperty<object>(videoAsset, "EncodingPackage");
            if (encodingPackage is not null)
            {
                EncodingPackage = new(encodingPackage, tempFolder);
            }
        }
    }
}
