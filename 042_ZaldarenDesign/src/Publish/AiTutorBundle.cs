/*
 * Downloads a gzip-compressed tar archive with an HTTP client built from the container's factory
 * and proxy provider, and unpacks it entry by entry into a new temp folder whose path it returns.
 * Each entry path is resolved against the folder root and checked with IsUnder before anything is
 * written. Any failure during extraction deletes the folder through Delete and rethrows, including
 * cancellation, an entry outside the root, or a missing lib/learn_dist/entry.js. On success the
 * caller owns the returned folder and can hand it back to Delete.
 */
using System;
using System.IO;
using System.Text;

using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Net.Http;

using Autofac;

using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Publish;

// download the hosted AI Tutor bundle and extract it to a scratch folder
public static class AiTutorBundle
{
    public static async Task<string> DownloadAsync(string url, CancellationToken cancellationToken)
    {
        // Both services come from the static container on every call, so the container must be
        // built before DownloadAsync runs.
        var factory = ContainerFactoryBase.Container.Resolve<IHttpClientFactory>();
        var proxyProvider = ContainerFactoryBase.Container.Resolve<Configuration.IProxyProvider>();

        byte[] data;
        // The client is disposed as soon as the bytes arrive, and the whole archive is held in
        // memory before extraction starts.
        using (var httpClient = factory.Create(proxyProvider))
        {
            data = await httpClient.DownloadDataAsync(new Uri(url), cancellationToken).ConfigureAwait(false);
        }

        cancellationToken.ThrowIfCancellationRequested();
        // A null or empty body throws before any temp folder exists, so nothing needs cleanup on
        // this path.
        if (data == null || data.Length == 0)
        {
            throw new InvalidOperationException("AI Tutor bundle download returned no data")
            {
                Data = { ["Url"] = url }
            };
        }

        // A fresh folder is made for each call, and from here on every exception path removes it.
        var folder = PathHelper.GetTempFolder().FullName;
        try
        {
            using var gzip = new GZipInputStream(new MemoryStream(data));
            using var tar = new TarInputStream(gzip, Encoding.UTF8);
            var root = Path.GetFullPath(folder);
            TarEntry entry;
            while ((entry = tar.GetNextEntry()) != null)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Tar names use '/' separators; converting them and trimming leading separators
                // keeps Path.Combine from treating an entry such as "/lib/a.js" as rooted and
                // dropping root, so it becomes "lib/a.js" under root.
                var name = entry.Name.Replace('/', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
                // GetFullPath collapses ".." segments, so an entry like "lib/../../x" resolves
                // above root and fails IsUnder.
                var target = Path.GetFullPath(Path.Combine(root, name));
                if (!IsUnder(root, target))
                {
                    throw new InvalidDataException("AI Tutor bundle entry is outside the bundle folder")
                    {
                        Data = { ["Url"] = url, ["Entry"] = entry.Name }
                    };
                }

                if (entry.IsDirectory)
                {
                    Directory.CreateDirectory(target);
                    continue;
                }

                // Parent folders are created here because a file entry can come before its
                // directory entry, or have none.
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                using var output = File.Create(target);
                // Copies only the current entry's bytes, and the using disposes the file at the
                // end of each loop pass.
                tar.CopyEntryContents(output);
            }

            // a usable bundle has the learn_dist entry
            if (!File.Exists(Path.Combine(folder, "lib", "learn_dist", "entry.js")))
            {
                throw new InvalidDataException("AI Tutor bundle has no lib/learn_dist/entry.js")
                {
                    Data = { ["Url"] = url }
                };
            }
        }
        catch
        {
            Delete(folder);
            throw;
        }

        return folder;
    }

    /// <summary>
    /// GetRelativePath yields ".." or a "../"-prefixed path for targets above root, and a rooted
    /// path when the two share no root, such as another drive. All three are rejected. The root
    /// itself gives "." and counts as under. Example: root C:\t and C:\t\lib\a.js give "lib\a.js",
    /// which is true; C:\x gives "..\x", which is false.
    /// </summary>
    private static bool IsUnder(string root, string path)
    {
        var relative = Path.GetRelativePath(root, path);
        return relative != ".."
            && !relative.StartsWith(".." + Path.DirectorySeparatorChar, StringComparison.Ordinal)
            && !Path.IsPathRooted(relative);
    }

    // best-effort cleanup of the scratch folder
    public static void Delete(string folder)
    {
        // Null or empty paths and folders that are already gone are ignored.
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
        {
            return;
        }

        try
        {
            // Only IO and access errors are swallowed; any other exception still reaches the
            // caller.
            Directory.Delete(folder, recursive: true);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            // scratch folder lives under %TEMP%
        }
    }
}
