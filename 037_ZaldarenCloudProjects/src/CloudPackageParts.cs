using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.IO.Packaging;

namespace Zaldaren.CloudProjects;

/// <summary>Reading and copying OPC package parts without touching cloud manifest, upload, or package-writing state.</summary>
internal static class CloudPackageParts
{
    /// <summary>
    /// <see cref="Package.PackageProperties"/> title of a .360 file at <paramref name="packagePath"/>,
    /// or <see langword="null"/> if it can't be opened or has no title.
    /// </summary>
    public static string? TryReadTitle(string packagePath)
    {
        try
        {
            using var stream = new FileStream(packagePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
            using var package = System.IO.Packaging.Package.Open(stream, FileMode.Open, FileAccess.Read);
            // A title that is empty or only whitespace is reported as no title.
            return string.IsNullOrWhiteSpace(package.PackageProperties.Title)
                ? null
                : package.PackageProperties.Title;
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or FileFormatException or InvalidDataException)
        {
            return null;
        }
    }

    /// <summary>
    /// Only the part's content is copied here, not its relationships.
    /// </summary>
    public static void CopyTo(PackagePart source, System.IO.Packaging.Package destination, CancellationToken cancellationToken)
    {
        // URI, content type and compression carry over unchanged. CreatePart throws if the
        // destination already holds a part at this URI.
        var destinationPart = destination.CreatePart(source.Uri, source.ContentType, source.CompressionOption);
        using var input = source.GetStream(FileMode.Open, FileAccess.Read);
        using var output = destinationPart.GetStream(FileMode.Create, FileAccess.Write);

        var buffer = new byte[Zaldaren.IO.CopyUtilities.DefaultCopyBufferSize];
        int bytesRead;
        while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
        {
            // Cancellation is checked after each read. A cancelled copy leaves the destination
            // part partially written.
            cancellationToken.ThrowIfCancellationRequested();
            output.Write(buffer, 0, bytesRead);
        }
    }
}
