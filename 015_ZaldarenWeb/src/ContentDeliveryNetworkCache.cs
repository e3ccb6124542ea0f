namespace Zaldaren.Web;

using Zaldaren.IO;
using static Zaldaren.Windows.Forms.Instances;
using System;
using System.IO;

/// <summary>
/// Provides an offline cache for any helpers that use third party CDN.
/// </summary>
public sealed class ContentDeliveryNetworkCache
{
    private readonly string requestUri;

    public ContentDeliveryNetworkCache(string requestUri) => this.requestUri = requestUri;

    private string CachedFilePath
    {
        get
        {
            string directoryPath = FileEnvironmentSettings.VersionIndependentProductLocalApplicationData;
            string[] uriParts = requestUri.Substring(requestUri.IndexOf(Uri.SchemeDelimiter, StringComparison.Ordinal) + Uri.SchemeDelimiter.Length).Split('/');
            foreach (string uriPart in uriParts)
            {
                directoryPath = Path.Combine(directoryPath, uriPart);
            }

            // The combined path is sanitised after joining, so characters such as '?' or ':' from
            // the URI never reach the file system.
            return FileHelper.GetValidFileName(directoryPath);
        }
    }

    /// <summary>
    /// Reads a cached copy of the content delivery network file.
    /// </summary>
    /// <returns>The whole file contents as a string.</returns>
    public string ReadAsString()
    {
        string filePath = CachedFilePath;
        // Returns null rather than throwing when nothing has been cached yet.
        return File.Exists(filePath) ? File.ReadAllText(filePath) : null;
    }

    /// <summary>
    /// Writes the specified content delivery network file contents to a cache file.
    /// </summary>
    /// <param name="contents">The contents.</param>
    public void WriteAsString(string contents)
    {
        string filePath = CachedFilePath;
        // Creates the nested host and path folders on first write; WriteAllText would fail without
        // them.
        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        File.WriteAllText(filePath, contents);
    }
}
