using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Api.CloudManager;

namespace Zaldaren.CloudProjects;

/// <summary>
/// Tests whether a project file may be replaced and whether two versions of a project are the same.
/// </summary>
public static class CloudProjectFiles
{
    /// <summary>Determines whether a file is held open for writing by another process.</summary>
    /// <param name="filePath">The file to test.</param>
    /// <returns>Whether the file is held open; a file which does not exist is not.</returns>
    internal static bool IsInUse(string filePath)
    {
        try
        {
            // Allowing others to read and delete but not write means the open fails when another
            // handle holds the file for writing or refuses to share with a reader.
            using var _ = new FileStream(filePath, FileMode.Open, FileAccess.Read,
                FileShare.Read | FileShare.Delete);
            return false;
        }
        catch (Exception exception) when (exception is FileNotFoundException or DirectoryNotFoundException)
        {
            // A missing file or folder has nothing to hold it, so it may be written.
            return false;
        }
        catch (IOException)
        {
            return true;
        }
    }

    internal static bool IsSameVersion(CloudProjectManifest first, CloudProjectManifest second)
    {
        return first.FormatVersion == second.FormatVersion && first.Title == second.Title && HaveSameContent(
            first, second);
    }

    internal static bool HaveSameContent(CloudProjectManifest? first, CloudProjectManifest? second)
    {
        // Comparing the structure hashes first also means a null manifest equals one with no
        // structure bundle and no parts.
        if (first?.StructureBundle?.Sha256 != second?.StructureBundle?.Sha256)
        {
            return false;
        }
        // Parts are sorted by name with ordinal ordering, so two manifests listing the same parts
        // in a different order still compare as equal.
        var firstParts = first?.Parts.Select(part => (part.PartName, part.Sha256, part.ContentType,
                part.CompressionOption))
            .OrderBy(part => part.PartName, StringComparer.Ordinal);
        var secondParts = second?.Parts.Select(part => (part.PartName, part.Sha256, part.ContentType,
                part.CompressionOption))
            .OrderBy(part => part.PartName, StringComparer.Ordinal);
        // A null manifest is treated as an empty part list.
        return (firstParts ?? Enumerable.Empty<(string, string, string, string)>()).SequenceEqual(
            secondParts ?? Enumerable.Empty<(string, string, string, string)>());
    }
}
