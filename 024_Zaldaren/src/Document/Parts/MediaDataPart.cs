using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// A media file (image, audio, video, captions...) stored as a package part under /media. Parts and the package
/// refer to it through <see cref="MediaReferenceRelationship" />s.
/// </summary>
public class MediaDataPart : IMediaDataPart
{
    private const string MediaFolder = "media";

    /// <summary>
    /// Content type and default file extension of each media kind.
    /// </summary>
    internal static readonly Dictionary<MediaDataPartType, (string ContentType, string Extension)> MediaTypes =
        new Dictionary<MediaDataPartType, (string, string)>
        {
            [MediaDataPartType.Aiff] = ("audio/aiff", ".aiff"),
            [MediaDataPartType.Midi] = ("audio/midi", ".mid"),
            [MediaDataPartType.Mp3] = ("audio/mp3", ".mp3"),
            [MediaDataPartType.MpegUrl] = ("audio/mpegurl", ".m3u"),
            [MediaDataPartType.Wav] = ("audio/wav", ".wav"),
            [MediaDataPartType.Wma] = ("audio/x-ms-wma", ".wma"),
            [MediaDataPartType.MpegAudio] = ("audio/mpeg", ".mpeg"),
            [MediaDataPartType.OggAudio] = ("audio/ogg", ".ogg"),
            [MediaDataPartType.Asx] = ("video/x-ms-asf-plugin", ".asx"),
            [MediaDataPartType.Avi] = ("video/avi", ".avi"),
            [MediaDataPartType.Mpg] = ("video/mpg", ".mpg"),
            [MediaDataPartType.MpegVideo] = ("video/mpeg", ".mpeg"),
            [MediaDataPartType.Wmv] = ("video/x-ms-wmv", ".wmv"),
            [MediaDataPartType.Wmx] = ("video/x-ms-wmx", ".wmx"),
            [MediaDataPartType.Wvx] = ("video/x-ms-wvx", ".wvx"),
            [MediaDataPartType.Quicktime] = ("video/quicktime", ".mov"),
            [MediaDataPartType.OggVideo] = ("video/ogg", ".ogv"),
            [MediaDataPartType.VC1] = ("video/vc1", ".wvc"),
            [MediaDataPartType.AAC] = ("audio/aac", ".aac"),
            [MediaDataPartType.AIF] = ("audio/x-aiff", ".aif"),
            [MediaDataPartType.Swf] = ("application/x-shockwave-flash", ".swf"),
            [MediaDataPartType.Flv] = ("video/x-flv", ".flv"),
            [MediaDataPartType.Widget] = ("application/octet-stream", ".widget"),
            [MediaDataPartType.Frame] = ("application/octet-stream", ".frame"),
            [MediaDataPartType.Dv] = ("video/dv", ".dv"),
            [MediaDataPartType.ThreeG] = ("video/3gpp", ".3gp"),
            [MediaDataPartType.Bmp] = ("image/bmp", ".bmp"),
            [MediaDataPartType.Gif] = ("image/gif", ".gif"),
            [MediaDataPartType.Png] = ("image/png", ".png"),
            [MediaDataPartType.Tiff] = ("image/tiff", ".tiff"),
            [MediaDataPartType.Icon] = ("image/x-icon", ".ico"),
            [MediaDataPartType.Pcx] = ("image/x-pcx", ".pcx"),
            [MediaDataPartType.Jpeg] = ("image/jpeg", ".jpg"),
            [MediaDataPartType.Emf] = ("image/x-emf", ".emf"),
            [MediaDataPartType.Wmf] = ("image/x-wmf", ".wmf"),
            [MediaDataPartType.Srt] = ("application/x-subrip", ".srt"),
            [MediaDataPartType.Vtt] = ("text/vtt", ".vtt"),
            [MediaDataPartType.Sbv] = ("text/sbv", ".sbv"),
            [MediaDataPartType.Sub] = ("text/x-microdvd", ".sub"),
            [MediaDataPartType.Mlc] = ("application/octet-stream", ".mlc"),
            [MediaDataPartType.Svg] = ("image/svg+xml", ".svg"),
            [MediaDataPartType.WebM] = ("video/webm", ".webm"),
            [MediaDataPartType.Xlf] = ("application/x-xliff+xml", ".xlf"),
            [MediaDataPartType.Js] = ("application/javascript", ".js"),
            [MediaDataPartType.Glb] = ("model/gltf-binary", ".glb")
        };

    private IPackagePart part;

    public IPackage Package { get; private set; }

    public string ContentType => part.ContentType;

    public Uri Uri => part.Uri;

    /// <summary>
    /// Creates the part for a media kind, named after targetName.
    /// </summary>
    public void CreateInternal(IPackage package, IPart parent, MediaDataPartType mediaDataPartType, string targetName)
    {
        if (!MediaTypes.TryGetValue(mediaDataPartType, out var mediaType))
        {
            throw new ArgumentOutOfRangeException(nameof(mediaDataPartType));
        }

        package ??= parent.Package;
        if (!package.PartExtensionProvider.TryGetValue(mediaType.ContentType, out var extension))
        {
            extension = mediaType.Extension;
        }

        Create(package, mediaType.ContentType, MediaFolder, targetName, extension);
    }

    /// <summary>
    /// Creates the part with the name of a part in another package (a new name when it is taken here).
    /// </summary>
    public void CreateInternal(IPackage package, IPart parent, string contentType, Uri sourceUri)
    {
        var path = sourceUri.OriginalString;
        var slash = path.LastIndexOf('/');
        var fileName = path.Substring(slash + 1);
        Create(package ?? parent.Package, contentType, path.Substring(0, slash + 1).Trim('/'),
            Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName));
    }

    private void Create(IPackage package, string contentType, string targetPath, string targetName, string targetExt)
    {
        Package = package;
        var partUri = package.GetUniquePartUri(contentType, new Uri("/", UriKind.Relative), targetPath, targetName,
            targetExt);
        part = package.CreatePackagePart(partUri, contentType);
    }

    public void Load(IPackage package, IPackagePart packagePart)
    {
        Package = package;
        part = packagePart;
    }

    public Stream Read() => new XStream(Package, part, FileMode.Open, FileAccess.Read, null);

    public Stream Write() => new XStream(Package, part, FileMode.Create, FileAccess.ReadWrite, null);

    /// <summary>
    /// Replaces the content with the rest of sourceStream; sourceStream stays open.
    /// </summary>
    public void FeedData(Stream sourceStream)
    {
        using (var target = Write())
        {
            sourceStream.CopyTo(target);
        }
    }

    public Image GetImage()
    {
        using (var stream = Read())
        using (var image = Image.FromStream(stream))
        {
            return new Bitmap(image);
        }
    }

    /// <summary>
    /// Copies the content to fileName, reporting the percent done when the length is known. Returns false when
    /// cancelled; the partly written file is removed.
    /// </summary>
    public bool SaveToFile(string fileName, CancellationToken cancellationToken, IProgress<int> progress = null)
    {
        try
        {
            using (var source = Read())
            using (var target = File.Create(fileName))
            {
                var length = source.CanSeek ? source.Length : 0;
                var buffer = new byte[81920];
                var done = 0L;
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    target.Write(buffer, 0, read);
                    done += read;
                    if (length > 0)
                    {
                        progress?.Report((int)(done * 100 / length));
                    }
                }
            }

            return true;
        }
        catch (OperationCanceledException)
        {
            File.Delete(fileName);
            return false;
        }
    }

    /// <summary>
    /// The relationships from the package and from every part reachable in it that refer to this part.
    /// </summary>
    public IEnumerable<IDataPartReferenceRelationship> GetDataPartReferenceRelationships()
    {
        var containers = new List<IPartContainer> { Package };
        containers.AddRange(new XPackagePartIterator(Package));
        return containers.SelectMany(container => container.DataPartReferenceRelationships)
            .Where(reference => reference.DataPart == this)
            .ToList();
    }

    public void Destroy() => Package.PersistedPackage.DeletePart(Uri);
}
