/*
 * Loads an image from a checked, existing path and keeps three things from it: its original
 * format, the image returned by GetThumbnailImage with a 512 limit, and a checksum of the file on
 * disk. Disposing the object releases only that stored image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Zaldaren.Drawing;
using Zaldaren.IO;

namespace ElbeLia.Ai.ThreeDObjects;

public sealed class ImportedImage: IDisposable
{
    private const int MaxImageDimension = 512;

    public Image Image { get; }

    public string FullPath { get; }

    public string Checksum { get; }

    public ImageFormat Format { get; }

    public ImportedImage(string fullPath)
    {
        // Existence is checked before path validity, so a missing file raises
        // FileNotFoundException even when the path is also malformed.
        if (!File.Exists(fullPath))
        {
            throw new FileNotFoundException("The specified file does not exist.", fullPath);
        }

        if (!fullPath.IsValidFilePath() || fullPath.IsDosDevicePath())
        {
            throw new ArgumentException("The file path must be valid and fully qualified.", nameof(fullPath));
        }

        FullPath = fullPath;

        // The loaded image is disposed when the constructor ends, so its format must be read and
        // the thumbnail taken before then.
        using var image = Image.FromFile(fullPath);
        
        Format = image.RawFormat;
        Image = ValidateImageDimensions(image);
        Checksum = FileChecksumCalculator.GetChecksum(fullPath);
    }

    public void Dispose()
    {
        Image?.Dispose();
    }

    private Image ValidateImageDimensions(Image image)
    {
        if (image == null)
        {
            throw new ArgumentNullException(nameof(image));
        }
        
        return image.GetThumbnailImage(MaxImageDimension);
    }
}
