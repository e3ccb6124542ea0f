using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ImageConverter = Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.ImageConverter;
using Zaldaren.Doubles.IO;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Writes a slide's (or layout's, or master's) background image to the publish output. The rendered
/// image is kept in the temp directory and remembered in the player cache under the slide's version
/// key, so slides sharing one background, and later publishes of an unchanged slide, reuse the file
/// instead of rendering it again. Returns the file's name in the content folder; the HTML5 folder
/// gets the same file.
/// </summary>
public sealed class SlideBackgroundImagePublisher
{
    private readonly IFileSystem fileSystem;

    public SlideBackgroundImagePublisher(IFileSystem fileSystem)
    {
        this.fileSystem = fileSystem;
    }

    public string Publish(ExportBackgroundEventArgs e, Func<Bitmap> render, string versionKey, IPlayerCache cache,
        string tempDirectory, Size size, ImageConverter converter, IPlayerPublishSettings settings)
    {
        // Lossless backgrounds are PNG; all others JPEG at the publish settings' quality.
        string extension = e.LosslessBackground ? ".png" : ".jpg";
        string fileName = "bg_" + versionKey + "_" + size.Width + "x" + size.Height + "_" +
                          (e.DrawingTheme?.ThemeColorScheme.ToString() ?? "") + (e.HideBackgroundGraphics ? "_h" : "") + extension;
        fileName = new string(fileName.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
        string cacheKey = "SlideBackground_" + fileName;
        string tempFile = Path.Combine(tempDirectory, fileName);

        string cachedFile = cache?.Get<string>(cacheKey);
        if (cachedFile == null || !FileExists(cachedFile))
        {
            using (Bitmap bitmap = render())
            {
                Save(bitmap, tempFile, e.LosslessBackground, settings?.JpegQuality ?? converter?.JpegQuality ?? 75);
            }
            cachedFile = tempFile;
            cache?.Add(cacheKey, cachedFile);
        }

        string target = Path.Combine(e.Folder, fileName);
        if (!string.Equals(Path.GetFullPath(cachedFile), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
        {
            if (fileSystem != null)
                fileSystem.FileCopy(cachedFile, target, true);
            else
                File.Copy(cachedFile, target, true);
        }
        e.Service?.AddHtml5File(target);
        return fileName;
    }

    private bool FileExists(string path) => fileSystem?.FileExists(path) ?? File.Exists(path);

    private static void Save(Bitmap bitmap, string path, bool lossless, int jpegQuality)
    {
        if (lossless)
        {
            bitmap.Save(path, ImageFormat.Png);
            return;
        }

        ImageCodecInfo jpegCodec = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
        using var parameters = new EncoderParameters(1);
        parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)jpegQuality);
        bitmap.Save(path, jpegCodec, parameters);
    }
}
