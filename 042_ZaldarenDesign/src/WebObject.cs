/*
 * Web object whose URL may point to a local file. When the URL changes to a rooted local path,
 * every file in that file's folder tree is zipped into an archive whose path is kept in
 * ZippedLocalFiles. It owns its thumbnail image and disposes of the old one when it is replaced or
 * when the object is disposed. Static helpers detect local-file and embed-code URLs and unzip an
 * archive into a folder.
 */
using System;
using System.Drawing;
using System.IO;
using Zaldaren.Collections;
using Zaldaren.IO;
using WpfPoint = System.Windows.Point;

namespace Zaldaren.Design;

public sealed class WebObject : WebObjectData, IWebObject
{

    private Image thumbnail;

    public WebObject()
    {
    }

    public WebObject(IWebObjectData webObjectData) : base(webObjectData)
    {
    }

    public override string Url
    {
        get => base.Url;
        set
        {
            if (base.Url != value)
            {
                // The earlier archive is deleted only when a previous URL was set and the file
                // still exists; AttachLocalFiles then zips again only if the new URL is local.
                if (base.Url != null && !string.IsNullOrEmpty(ZippedLocalFiles) && File.Exists(ZippedLocalFiles))
                {
                    File.Delete(ZippedLocalFiles);
                    ZippedLocalFiles = null;
                }
                base.Url = value;
                AttachLocalFiles();
            }
        }
    }

    /// <summary>
    /// Each access wraps the current thumbnail in a new CachedImageContainer.
    /// </summary>
    IImageContainer IWebObject.Thumbnail => new CachedImageContainer(Thumbnail, true);

    public Image Thumbnail
    {
        get => thumbnail;
        set
        {
            // Assigning an image hands ownership to this object, and the previous image is
            // disposed; assigning the same instance again does nothing.
            if (!ReferenceEquals(thumbnail, value))
            {
                if (thumbnail is not null)
                {
                    thumbnail.Dispose();
                    thumbnail = null;
                }
                thumbnail = value;
            }
        }
    }

    public string ZippedLocalFiles { get; set; }

    public bool UsesEmbedCode => GetUsesEmbedCode(Url);

    public static bool UnZipLocalFilesToFolder(string zippedLocalFiles, string folder)
    {
        var success = false;
        if (File.Exists(zippedLocalFiles))
        {
            if (Directory.Exists(folder))
            {
                // Any existing folder is deleted first, so extraction starts from an empty folder;
                // success only means the folder exists afterwards.
                DirectoryUtils.TryDeleteDirectory(folder);
            }

            Zip.UnZipFiles(zippedLocalFiles, folder);
            success = Directory.Exists(folder);
        }

        return success;
    }

    public static bool GetUsesLocalFiles(string url)
    {
        try
        {
            // True only for non-empty text that is not an absolute well-formed URI, is a rooted
            // path and names an existing file; path errors from invalid characters yield false.
            return !string.IsNullOrEmpty(url)
                && !Uri.IsWellFormedUriString(url, UriKind.Absolute)
                && Path.IsPathRooted(url) && File.Exists(url);
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    public static string GetZippedLocalFiles(string url, string saveToPath = null)
    {
        string tempPath = null;
        var files = GetLocalFilesList(url);
        // Zips every file under the URL's folder, relative to that folder, into saveToPath or a
        // new temporary .zip. It returns null when there are no local files or when zipping fails,
        // and a partial archive is deleted in that case.
        if (files is { Length: > 0 })
        {
            var path = Path.GetDirectoryName(url);
            if (path != null)
            {
                var directory = new DirectoryInfo(path);
                tempPath = saveToPath ?? PathHelper.GetTempFileName(".zip");

                if (!Zip.ZipFiles(files, ref tempPath, directory.FullName))
                {
                    if (File.Exists(tempPath))
                    {
                        File.Delete(tempPath);
                    }
                    tempPath = null;
                }
            }
        }
        return tempPath;
    }

    public static string[] GetLocalFilesList(string url)
    {
        // Stays null, not empty, when the URL is not a local file.
        string[] files = null;
        if (GetUsesLocalFiles(url))
        {
            var parent = Path.GetDirectoryName(url);
            if (!string.IsNullOrEmpty(parent))
            {
                var directory = new DirectoryInfo(parent);
                files = Directory.GetFiles(directory.FullName, "*.*", SearchOption.AllDirectories);
            }
        }
        return files;
    }

    public static bool GetUsesEmbedCode(string url)
    {
        // A URL counts as embed code when parsing it yields non-empty components.
        return !EmbedCodeComponents.FromEmbedCode(url).IsEmpty;
    }

    private void AttachLocalFiles()
    {
        if (GetUsesLocalFiles(Url))
        {
            ZippedLocalFiles = GetZippedLocalFiles(Url);
        }
    }

    protected override void DisposeManagedResources()
    {
        // Clearing the thumbnail through the setter disposes of the owned image.
        Thumbnail = null;
    }
}
