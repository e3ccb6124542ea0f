namespace Zaldaren.Web;

using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Net.Http;
using Autofac;
using Microsoft.VisualStudio.Threading;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Http;

/// <summary>
/// HTTP and Base64 helper methods for downloading and converting images.
/// </summary>
public sealed class HttpUtility
{
    /// <summary>
    /// Searches the string for signature Http URI of image.
    /// </summary>
    private const string httpsignature = "src=\"http";

    /// <summary>
    /// Searches the string for signature Base64 data of image.
    /// </summary>
    private const string base64jpgsignature = "src=\"data:image/jpg;base64,";

    private const string base64pngsignature = "src=\"data:image/png;base64,";

    /// <summary>
    /// Searches the string for signature File URI.
    /// </summary>
    private const string filesignature = "src=\"file:///";

    /// <summary>
    /// Downloads the image from Uri.
    /// </summary>
    /// <param name="uri">The URI.</param>
    /// <returns>A <see cref="Image"/> if the <paramref name="uri"/> represents a valid file URI or HTTP URI to an image and can be downloaded and parsed, or <c>null</c> otherwise.</returns>
    [SuppressMessage("Potential Code Quality Issues", "RECS0022:A catch clause that catches System.Exception and has an empty body", Justification = "<Pending>")]
    public static Image DownloadImageFromUri(Uri uri)
    {
        try
        {
            if (uri.IsFile)
            {
                return File.Exists(uri.LocalPath) ? Image.FromFile(uri.LocalPath) : null;
            }

            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                return null;
            }

            using (var httpClient = new HttpClient())
            {
                // The user agent header comes from the container, so the container must be built
                // before this is called.
                var userAgent = ContainerFactoryBase.Container.Resolve<IUserAgent>();
                userAgent.AddHeader(httpClient.DefaultRequestHeaders);

                var joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
                // Blocks on the async request through JoinableTaskFactory, which avoids deadlock
                // when the caller is the UI thread.
                using var response = joinableTaskFactory.Run(() => httpClient.GetAsync(uri));

                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }

                if (!(response.Content.Headers.ContentType?.MediaType?.StartsWith("image", StringComparison.OrdinalIgnoreCase) ?? false))
                {
                    return null;
                }

                // The stream is left open because GDI+ needs the source stream for as long as the
                // image lives.
                var memory = new MemoryStream(joinableTaskFactory.Run(() => response.Content.ReadAsByteArrayAsync()));
                return Image.FromStream(memory, true);
            }
        }
        catch
        {
            // Any failure, including bad image data or a network error, gives null.
            return null;
        }
    }

    /// <summary>
    /// True when any of the four src signatures appears; this is only a cheap check, and
    /// DownloadImageFromHtml may still give null.
    /// </summary>
    public static bool CanDownloadImageFromHtml(string html)
    {
        return html != null && (
            html.IndexOf(httpsignature, StringComparison.Ordinal) > -1
            || html.IndexOf(base64jpgsignature, StringComparison.Ordinal) > -1
            || html.IndexOf(base64pngsignature, StringComparison.Ordinal) > -1
            || html.IndexOf(filesignature, StringComparison.Ordinal) > -1);
    }

    /// <summary>
    /// Only inline base64 jpg and png data counts for plain text; links do not.
    /// </summary>
    public static bool CanDownloadImageFromText(string text)
    {
        return text != null && (
            text.IndexOf(base64jpgsignature, StringComparison.Ordinal) > -1
            || text.IndexOf(base64pngsignature, StringComparison.Ordinal) > -1);
    }

    public static string GetImageDataUri(Image image, ImageCodecInfo encoder, string imageType)
    {
        using (var stream = new NativeMemoryStream())
        {
            image.Save(stream, encoder, null);

            // The stream is read after Save finishes, so the data URI holds the whole encoded
            // image.
            return GetImageDataUri(stream.ToArray(), imageType);
        }
    }

    public static string GetImageDataUri(byte[] bytes, string imageType)
    {
        string outputBase64 = Convert.ToBase64String(bytes);
        // imageType is the subtype only, so "png" produces "data:image/png;base64,...".
        return "data:image/" + imageType + ";base64," + outputBase64;
    }

    public static string GetAudioDataUri(string base64)
    {
        // The caller supplies text that is already base64; it is not encoded here.
        return "data:audio/mpeg;base64," + base64;
    }

    public static string GetAudioDataUri(byte[] bytes)
    {
        string base64 = Convert.ToBase64String(bytes);

        return GetAudioDataUri(base64);
    }

    public static string Get3dObjectDataUri(string fileName)
    {
        return Get3dObjectDataUri(File.ReadAllBytes(fileName));
    }

    /// <summary>
    /// A binary glTF model starts with the magic "glTF"; any other model is taken as glTF JSON.
    /// </summary>
    public static string Get3dObjectDataUri(byte[] bytes)
    {
        bool binary = bytes.Length >= 4 && bytes[0] == (byte)'g' && bytes[1] == (byte)'l' && bytes[2] == (byte)'T' && bytes[3] == (byte)'F';
        return "data:" + (binary ? "model/gltf-binary" : "model/gltf+json") + ";base64," + Convert.ToBase64String(bytes);
    }

    /// <summary>
    /// Downloads the image from an HTML img src tag, e.g. it will see if its an HTTP URL, file or base64.
    /// </summary>
    /// <param name="html">The HTML.</param>
    /// <returns>The <see cref="Image"/> if the image data can be determined; otherwise <c>null</c>.</returns>
    /// <remarks>Uses DownloadImageFromUri which will also try images on the file system, the workaround is to strip file:// from the HTML beforehand.</remarks>
    [SuppressMessage("Potential Code Quality Issues", "RECS0022:A catch clause that catches System.Exception and has an empty body", Justification = "<Pending>")]
    public static Image DownloadImageFromHtml(string html)
    {
        // Signatures are tried in a fixed order of jpg, png, http and file; the first one found
        // wins, even if another occurs earlier in the text.
        try
        {
            // jpeg first, then png
            int index = html.IndexOf(base64jpgsignature, StringComparison.Ordinal);
            if (index > -1)
            {
                index += base64jpgsignature.Length;
                int end = html.IndexOf('"', index);
                // An attribute with no closing quote is treated as no image.
                if (end == -1)
                {
                    return null;
                }

                return CommonUtils.Base64ToImage(html.Substring(index, end - index));
            }

            index = html.IndexOf(base64pngsignature, StringComparison.Ordinal);
            if (index > -1)
            {
                index += base64pngsignature.Length;
                int end = html.IndexOf('"', index);
                if (end == -1)
                {
                    return null;
                }

                return CommonUtils.Base64ToImage(html.Substring(index, end - index));
            }

            index = html.IndexOf(httpsignature, StringComparison.Ordinal);
            if (index > -1)
            {
                // Skip past the src attribute, keeping the scheme
                index += httpsignature.Length - "http".Length;

                // Quote position
                int end = html.IndexOf('"', index);
                if (end == -1)
                {
                    return null;
                }

                return DownloadImageFromUri(new Uri(html.Substring(index, end - index)));
            }

            index = html.IndexOf(filesignature, StringComparison.Ordinal);
            if (index > -1)
            {
                // Skip past the src attribute, keeping the scheme
                index += filesignature.Length - "file:///".Length;

                // Quote position
                int end = html.IndexOf('"', index);
                if (end == -1)
                {
                    return null;
                }

                // A file URI makes DownloadImageFromUri read straight from the local disk.
                return DownloadImageFromUri(new Uri(html.Substring(index, end - index)));
            }
        }
        catch
        {
            return null;
        }

        return null;
    }
}
