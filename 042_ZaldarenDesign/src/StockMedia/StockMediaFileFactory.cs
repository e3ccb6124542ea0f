/*
 * Writes a stock media result's stream to a new temp file and returns its path, with the extension
 * chosen by media type. Photos and icons are decoded so the extension follows the image's real
 * format, diagrams get ".svg", and audio uses the audio asset type's description. The source
 * stream is rewound before the copy and again afterwards, even on failure, so callers can read it
 * again.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using Zaldaren.Doubles.IO;
using Zaldaren.Enums;
using Zaldaren.IO;
using FileSystemWrapper = Zaldaren.Doubles.IO.FileSystemWrapper;

namespace Zaldaren.Design.StockMedia;

public sealed class StockMediaFileFactory : IStockMediaFileFactory
{
    private const string SvgExtension = ".svg";
    private readonly IPathHelper pathHelper;
    private readonly IFileSystem fileSystem;

    public StockMediaFileFactory(IPathHelper pathHelper, IFileSystem fileSystem)
    {
        this.pathHelper = pathHelper;
        this.fileSystem = fileSystem;
    }

    public Task<string> CreateTempFileAsync(ContentLibrary.ViewModel.StockMedia.StockMediaResult stockMediaResult)
    {
        switch (stockMediaResult.StockMediaType)
        {
            case ThreeSixty.Model.StockMediaType.Photo:
            case ThreeSixty.Model.StockMediaType.Icon:
                // Decoding moves the stream position, which is why the helper seeks back to the
                // start before copying.
                using (var image = Image.FromStream(stockMediaResult.Stream))
                {
                    return CreateTempFileAsync(stockMediaResult.Stream, GetImageExtension(image));
                    
                }
                
            case ThreeSixty.Model.StockMediaType.Diagram:
                return CreateTempFileAsync(stockMediaResult.Stream, SvgExtension);

            case ThreeSixty.Model.StockMediaType.Audio:
                return CreateTempFileAsync(stockMediaResult.Stream, AssetType.Audio.GetDescriptionAttribute());
            
            // Any media type other than the four handled above throws.
            default: throw new ArgumentOutOfRangeException();
        }
    }
    
    private async Task<string> CreateTempFileAsync(Stream stream, string extension)
    {
        string tempFileName = pathHelper.GetTempFileName(extension);

        using (Stream fileStream = fileSystem.FileCreate(tempFileName))
        {
            try
            {
                stream.Seek(0, SeekOrigin.Begin);
                await stream.CopyToAsync(fileStream).ConfigureAwait(false);
            }
            finally
            {
                // Rewinding in finally leaves the stream at the start whether or not the copy
                // succeeded.
                stream.Seek(0, SeekOrigin.Begin);
            }
            
        }

        return tempFileName;
    }

    private string GetImageExtension(Image image)
    {
        // The converter names the raw format, so a PNG image gives "Png", lowered to ".png".
        return "." + new ImageFormatConverter().ConvertToString(image.RawFormat).ToLower();
    }
}
