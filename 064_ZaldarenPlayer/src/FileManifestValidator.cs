/*
 * Tells whether a folder still matches its saved manifest. A missing manifest file means no match.
 * Otherwise the saved entries and a fresh scan of the manifest's folder must form equal sets.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zaldaren.Player;

public static class FileManifestValidator
{
    public static bool ManifestMatches(FileInfo manifestFile)
    {
        if (manifestFile.Exists == false)
        {
            return false;
        }

        FileManifest masterManifest = ManifestSerializer<FileManifest>.Deserialize(manifestFile);

        FileManifest repositoryManifestFile =
            FileManifest.CreateFromDirectory(manifestFile.Directory, PublishManifestFileNames.FileManifestFilename);
        var masterManifestSet = new HashSet<FileChecksum>(masterManifest.FileList);
        var repositoryManifestSet = new HashSet<FileChecksum>(repositoryManifestFile.FileList);
        // Example: saved {a, b} and scanned {a, b, c} leave c over, so the result is false.
        return !masterManifestSet.Except(repositoryManifestSet)
            .Union(repositoryManifestSet.Except(masterManifestSet)).Any();
    }
}
